namespace Model
{
    /// <summary>
    /// 会员积分
    /// </summary>
    public class Jf
    {
        /// <summary>
        /// 期末积分
        /// </summary>
        public decimal jf_qm { get; set; }
    }
}
