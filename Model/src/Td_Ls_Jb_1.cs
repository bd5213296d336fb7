/*
 * Plain shift-handover record with no logic; rq_b and rq_e are strings and flag_jb is a plain int,
 * all stored as given.
 */
namespace Model
{
    /// <summary>
    /// 交班（td_ls_jb_1）
    /// </summary>
    public class Td_Ls_Jb_1
    {
        public string id { get; set; }
        public string id_shop { get; set; }
        public string id_lszd { get; set; }
        public string id_user { get; set; }
        public string rq_b { get; set; }
        public string rq_e { get; set; }
        public int flag_jb { get; set; }
    }
}
