namespace MODEL.PublicControl
{
    /// <summary>
    /// 查询参数：分页或非分页查询的表名、字段、条件、排序和页码
    /// </summary>
    public class SelectPaginationParameter
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isNotPagination">true：不分页查询；false：分页查询</param>
        public SelectPaginationParameter(bool isNotPagination)
        {
            IsNotPagination = isNotPagination;
        }

        /// <summary>
        /// 是否不分页
        /// </summary>
        public bool IsNotPagination { get; set; }

        /// <summary>
        /// 查询条件（SQL，可带 WHERE 或 AND 开头）
        /// </summary>
        public string StrSqlSelectCondition { get; set; }

        /// <summary>
        /// 数据库表名或视图名
        /// </summary>
        public string StrTableName { get; set; }

        /// <summary>
        /// 返回的DataSet中的表名，为空时用StrTableName
        /// </summary>
        public string StrDsTablename { get; set; }

        /// <summary>
        /// 查询的字段
        /// </summary>
        public string StrSelectField { get; set; } = "*";

        /// <summary>
        /// 排序的字段
        /// </summary>
        public string StrOrderField { get; set; }

        /// <summary>
        /// 页码，从1开始
        /// </summary>
        public int IntPageIndex { get; set; } = 1;

        /// <summary>
        /// 每页记录数
        /// </summary>
        public int IntPageSize { get; set; } = 20;

        /// <summary>
        /// 排序类型：0 升序，非0 降序
        /// </summary>
        public int IntOrderType { get; set; }
    }
}
