namespace SoftSales.DAL.PublicControl
{
	/// <summary>
	/// 枚举冲突的解决方案
	/// </summary>
	public enum ConflictModel
	{
		/// <summary>
		/// 继续.
		/// </summary>
		Continue = 0,
		/// <summary>
		/// 回传交易。
		/// </summary>
		RollBack = 1		
	}
}
