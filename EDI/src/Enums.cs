namespace EDI
{
    /// <summary>
    /// FlagType values are plain integers; keep them stable if they are stored or sent.
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public enum FlagType
        {
            /// <summary>
            /// 全部
            /// </summary>
            all = 0,
            /// <summary>
            /// 业务
            /// </summary>
            ywzl = 1,
            /// <summary>
            /// jbzl and unload have no description in the code.
            /// </summary>
            jbzl = 2,
            unload = 3,
        }
    }
}
