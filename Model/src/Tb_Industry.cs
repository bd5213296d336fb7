/*
 * One industry entry with code, name and sort order; it has no flag_delete or nlast column.
 */
namespace Model
{
    /// <summary>
    /// 行业（tb_industry）
    /// </summary>
    public class Tb_Industry
    {
        public string id { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public int sort_id { get; set; }
    }
}
