using Model;

namespace MQDataService
{
    /// <summary>
    /// 数据服务的应答：State 为 Done 表示服务器已收下数据包
    /// </summary>
    public class BaseResult
    {
        /// <summary>
        /// 响应状态
        /// </summary>
        public ServiceState State { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Message { get; set; }
    }
}
