/*
 * Pairs a promotion name with a decimal amount for one receipt summary row.
 */
namespace Model
{
    /// <summary>
    /// 小票促销汇总行
    /// </summary>
    public class cx_info
    {
        public string cx_name { get; set; }
        public decimal cx_je { get; set; }
    }
}
