/*
 * Plain stored-value flow record with no logic. je and je_zs are separate decimals, rq and
 * rq_create are separate strings, and nothing here derives one from another.
 */
namespace Model
{
    /// <summary>
    /// 储值流水（tz_hy_czflow）
    /// </summary>
    public class Tz_Hy_Czflow
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_hy { get; set; }
        public string dh { get; set; }
        public decimal je { get; set; }
        public decimal je_zs { get; set; }
        public string id_lsjb { get; set; }
        public string id_create { get; set; }
        public string bz { get; set; }
        public string rq { get; set; }
        public string rq_create { get; set; }
    }
}
