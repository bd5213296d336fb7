/*
 * Adds the state columns of Tb_Dinnertable_State and the area name to a table row, so one paged
 * query result carries both.
 */
namespace Model
{
    /// <summary>
    /// 餐台及其状态、餐区名（分页查询结果）
    /// </summary>
    public class Tb_Dinnertable_Query : Tb_Dinnertable
    {
        public int flag_state { get; set; }
        public string rq_dinner { get; set; }
        public decimal je_dinner { get; set; }
        public int dinnerrs { get; set; }
        public string dh_ls { get; set; }
        public string mc_area { get; set; }
        public string id_bill { get; set; }
    }
}
