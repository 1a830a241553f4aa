namespace MODEL.PublicControl
{
    /// <summary>
    /// 调用者的用户信息，写操作日志时使用
    /// </summary>
    public class HeaderAuthentication
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 操作公司代码
        /// </summary>
        public string OprationCompany { get; set; }

        /// <summary>
        /// 系统使用公司代码
        /// </summary>
        public string SysUseCompany { get; set; }
    }
}
