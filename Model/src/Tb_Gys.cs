/*
 * One supplier row with code bm, name mc, and the shared flag_delete and nlast columns.
 */
namespace Model
{
    /// <summary>
    /// 供应商（tb_gys；id_father 为查询字段）
    /// </summary>
    public class Tb_Gys
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
        public string id_father { get; set; }
    }
}
