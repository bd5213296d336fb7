/*
 * Plain data record of one category row with no logic; id_father, path and flag_level are stored
 * as given, and nothing here checks that they agree with each other.
 */
namespace Model
{
    /// <summary>
    /// 商品分类（tb_spfl；flag_level 为查询字段）
    /// </summary>
    public class Tb_Spfl
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_father { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public string path { get; set; }
        public int sort_id { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
        public int flag_noprintzl { get; set; }
        public int flag_level { get; set; }
    }
}
