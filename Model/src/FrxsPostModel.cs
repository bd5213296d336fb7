/*
 * Reply envelope from the frxs service; data is typed object, so callers convert it to the shape
 * they expect.
 */
namespace Model
{
    /// <summary>
    /// 零售通（frxs）接口返回
    /// </summary>
    public class FrxsPostModel
    {
        public bool success { get; set; }
        public int code { get; set; }
        public int errorCode { get; set; }
        public int warnMsgType { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
    }
}
