namespace MODEL.PublicControl
{
    /// <summary>
    /// 查询参数：只带查询条件
    /// </summary>
    public class InputSelectParameter
    {
        /// <summary>
        /// 查询条件（SQL，以 AND 开头）
        /// </summary>
        public string StrSqlSelectCondition { get; set; }
    }
}
