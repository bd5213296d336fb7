/*
 * Holds one shop parameter record as plain get/set properties, with no logic, defaults or
 * validation of its own.
 */
namespace Model
{
    /// <summary>
    /// 门店参数（ts_parm_shop，id_shop "0" 为全部门店）
    /// </summary>
    public class Ts_Parm_Shop
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string parmcode { get; set; }
        public string parmname { get; set; }
        /// <summary>
        /// The value is typed as a string, whatever kind of setting it holds.
        /// </summary>
        public string parmvalue { get; set; }
        public string parmdescribe { get; set; }
        public int sort_id { get; set; }
        public long nlast { get; set; }
    }
}
