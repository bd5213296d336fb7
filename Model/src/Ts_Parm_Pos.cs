/*
 * Plain POS-parameter record with no logic, scoped by id_masteruser and id_shop. regex is stored
 * as text, and nothing here applies it to parmvalue. The flag_ ints and isvisible carry whatever
 * values the table holds.
 */
namespace Model
{
    /// <summary>
    /// POS 参数（ts_parm_pos）
    /// </summary>
    public class Ts_Parm_Pos
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string version { get; set; }
        public string parmcode { get; set; }
        public string parmname { get; set; }
        public string parmvalue { get; set; }
        public string parmdescribe { get; set; }
        public int flag_editstyle { get; set; }
        public int flag_type { get; set; }
        public int flag_allowedit { get; set; }
        public int sort_id { get; set; }
        public string regex { get; set; }
        public int isvisible { get; set; }
        public int flag_updatetype { get; set; }
        public int flag_control_edit { get; set; }
        public long nlast { get; set; }
    }
}
