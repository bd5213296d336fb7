namespace EDI
{
    /// <summary>
    /// State is compared with ServiceState.Done by callers; Message is logged on success and
    /// failure.
    /// </summary>
    public class ServiceResult
    {
        /// <summary>
        /// 响应状态
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 单据编号/卡号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 返回数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 错误列名
        /// </summary>
        public string ErrorColumn { get; set; }
    }
}
