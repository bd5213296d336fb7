namespace Model
{
    /// <summary>
    /// 会员基本信息（tb_hy 与会员系统的 baseinfo）
    /// </summary>
    public class Baseinfo
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_hyfl { get; set; }
        /// <summary>
        /// 会员分类名称
        /// </summary>
        public string mc_hyfl { get; set; }
        public string membercard { get; set; }
        public string wxmembercard { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// 生日（MMdd）
        /// </summary>
        public string hysr { get; set; }
        /// <summary>
        /// 有效期起
        /// </summary>
        public string rq_b { get; set; }
        /// <summary>
        /// 有效期止
        /// </summary>
        public string rq_e { get; set; }
        /// <summary>
        /// 1 积分
        /// </summary>
        public int flag_jf { get; set; }
        /// <summary>
        /// 1 农历生日
        /// </summary>
        public int flag_nl { get; set; }
        /// <summary>
        /// 1 男
        /// </summary>
        public int flag_sex { get; set; }
        /// <summary>
        /// 1 可储值
        /// </summary>
        public int flag_cz { get; set; }
        /// <summary>
        /// 优惠类型：1 折扣，2 会员价，3 会员价2，4 会员价3
        /// </summary>
        public byte? flag_yhlx { get; set; }
        public decimal? zk { get; set; }
        /// <summary>
        /// 折扣说明
        /// </summary>
        public string mc_zk { get; set; }
        public string mc_sex { get; set; }
    }
}
