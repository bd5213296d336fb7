/*
 * One dining area; Tb_Dinnertable.id_area refers to its id, and query results show its mc as
 * mc_area.
 */
namespace Model
{
    /// <summary>
    /// 餐区（tb_dinnerarea）
    /// </summary>
    public class Tb_Dinnerarea
    {
        public string id { get; set; }
        public string mc { get; set; }
        public int sort_id { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
