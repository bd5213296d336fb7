/*
 * Plain system-parameter record with no logic; parmvalue is a string, so callers convert it to
 * whatever type the parameter needs.
 */
namespace Model
{
    /// <summary>
    /// 系统参数（ts_parm）
    /// </summary>
    public class Ts_Parm
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string parmcode { get; set; }
        public string parmname { get; set; }
        public string parmvalue { get; set; }
        public string parmdescribe { get; set; }
        public int sort_id { get; set; }
        public long nlast { get; set; }
    }
}
