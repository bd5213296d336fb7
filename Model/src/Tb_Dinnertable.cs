/*
 * One dining table within an area, with seat count rs and a stop flag. Tb_Dinnertable_Query
 * extends it with state columns.
 */
namespace Model
{
    /// <summary>
    /// 餐台（tb_dinnertable）
    /// </summary>
    public class Tb_Dinnertable
    {
        public string id { get; set; }
        public string id_area { get; set; }
        public string mc { get; set; }
        public int rs { get; set; }
        public int flag_stop { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
