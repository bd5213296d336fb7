namespace Model.Enums
{
    /// <summary>
    /// 提示级别
    /// </summary>
    public enum ErrorLevel
    {
        Info = 0,
        Alert = 1,
        Error = 2,
        /// <summary>
        /// 稍后选择（查询到多个会员）
        /// </summary>
        weishao = 3
    }
}
