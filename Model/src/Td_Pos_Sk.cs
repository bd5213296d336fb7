/*
 * Plain POS payment record with no logic. It is identical in properties to Td_Ls_Sk, so a row
 * copies across one property at a time; flag_sk is a plain int whose meaning comes from the
 * writing code.
 */
namespace Model
{
    /// <summary>
    /// POS 收款（td_pos_sk）
    /// </summary>
    public class Td_Pos_Sk
    {
        public string id_shop { get; set; }
        public string id { get; set; }
        public string id_bill { get; set; }
        public int xh { get; set; }
        public string id_pay { get; set; }
        public decimal je { get; set; }
        public int flag_sk { get; set; }
        public string id_hy { get; set; }
        public string membercard { get; set; }
        public decimal je_ye { get; set; }
        public string dh_pay { get; set; }
        public string id_yhq { get; set; }
        public string bm_yhq { get; set; }
        public string rq_create { get; set; }
    }
}
