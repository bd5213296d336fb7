namespace Model
{
    /// <summary>
    /// 会员储值余额
    /// </summary>
    public class Je
    {
        /// <summary>
        /// 期末余额
        /// </summary>
        public decimal je_qm { get; set; }
        /// <summary>
        /// 期末赠送余额
        /// </summary>
        public decimal je_qm_zs { get; set; }
    }
}
