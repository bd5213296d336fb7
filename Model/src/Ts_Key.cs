/*
 * Plain id/value pair; value is kept as a string whatever it represents.
 */
namespace Model
{
    /// <summary>
    /// 指针（ts_key）
    /// </summary>
    public class Ts_Key
    {
        public string id { get; set; }
        public string value { get; set; }
    }
}
