namespace Model
{
    /// <summary>
    /// 会员（会员系统 BaseQuery 返回）
    /// </summary>
    public class Member
    {
        public Baseinfo baseinfo { get; set; }
        /// <summary>
        /// 储值余额
        /// </summary>
        public Je je { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public Jf jf { get; set; }
    }
}
