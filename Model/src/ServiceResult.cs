using Model.Enums;

namespace Model
{
    /// <summary>
    /// 服务端返回结果
    /// </summary>
    public class ServiceResult
    {
        /// <summary>
        /// 响应状态
        /// </summary>
        public ServiceState State { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 返回数据
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// 提示级别
        /// </summary>
        public ErrorLevel Level { get; set; }
    }
}
