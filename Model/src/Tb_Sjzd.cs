/*
 * Plain data record; sort_id is a plain int, and any ordering by it is left to queries.
 */
namespace Model
{
    /// <summary>
    /// 数据字典（tb_sjzd）
    /// </summary>
    public class Tb_Sjzd
    {
        public string id { get; set; }
        public string lx { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public int sort_id { get; set; }
    }
}
