/*
 * State row for a dining table: a state flag, the dining time as text, amount, guest count and
 * bill references. Tb_Dinnertable_Query repeats these same columns.
 */
namespace Model
{
    /// <summary>
    /// 餐台状态（tb_dinnertable_state；mc 为查询字段）
    /// </summary>
    public class Tb_Dinnertable_State
    {
        public string id { get; set; }
        public string dinnertable { get; set; }
        public int flag_state { get; set; }
        public string rq_dinner { get; set; }
        public decimal je_dinner { get; set; }
        public int dinnerrs { get; set; }
        public string dh_ls { get; set; }
        public string id_bill { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
        public string mc { get; set; }
    }
}
