namespace Utility
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 去掉引号 (" and ') so the text can stand inside a JSON or form value; null gives "".
        /// </summary>
        public static string DelQuota(this string str)
        {
            return (str ?? string.Empty).Replace("\"", "").Replace("'", "");
        }
    }
}
