namespace MQDataService
{
    /// <summary>
    /// 上传的数据包：Id/Mode 说明用途（"send"/"update"），Body 为压缩后的单据库
    /// </summary>
    public class BinaryData
    {
        /// <summary>
        /// 数据包标识
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 处理方式
        /// </summary>
        public string Mode { get; set; }
        /// <summary>
        /// 文件内容
        /// </summary>
        public byte[] Body { get; set; }
        /// <summary>
        /// 文件长度
        /// </summary>
        public int Length { get; set; }
    }
}
