using System.Collections.Generic;
using Model.Enums;

namespace Model
{
    /// <summary>
    /// 业务处理结果
    /// </summary>
    public class BaseResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public List<string> Message { get; set; } = new List<string>();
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
