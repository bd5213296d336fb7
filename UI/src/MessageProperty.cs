namespace UI
{
    /// <summary>
    /// 提示框的属性
    /// </summary>
    public class MessageProperty
    {
        /// <summary>
        /// 提示类型
        /// </summary>
        public enum EnumMessageType
        {
            /// <summary>
            /// 信息：几秒后自动关闭的通知
            /// </summary>
            Information,
        }
    }
}
