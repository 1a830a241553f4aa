namespace DAL
{
	/// <summary>
	/// 存储过程命令的操作类型
	/// </summary>
	public enum SqlCommandOptEnum
	{
		/// <summary>
		/// 添加.
		/// </summary>
		InsertOpt = 0,
		/// <summary>
		/// 更新.
		/// </summary>
		UpdateOpt = 1,
		/// <summary>
		/// 删除.
		/// </summary>
		DeleteOpt = 2
	}
}
