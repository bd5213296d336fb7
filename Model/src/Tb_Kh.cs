/*
 * One customer row; Tb_Kh_Sp rows refer to it by id_kh.
 */
namespace Model
{
    /// <summary>
    /// 客户（tb_kh）
    /// </summary>
    public class Tb_Kh
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public int flag_state { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
