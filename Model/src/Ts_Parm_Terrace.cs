/*
 * Plain platform-parameter record; unlike Ts_Parm it has no id_masteruser, so a row is not tied to
 * any master user.
 */
namespace Model
{
    /// <summary>
    /// 平台参数（ts_parm_terrace）
    /// </summary>
    public class Ts_Parm_Terrace
    {
        public string id { get; set; }
        public string parmcode { get; set; }
        public string parmname { get; set; }
        public string parmvalue { get; set; }
        public string parmdescribe { get; set; }
        public int sort_id { get; set; }
        public long nlast { get; set; }
    }
}
