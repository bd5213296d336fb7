/*
 * Plain data record of one user row with no logic; every value, including password and qxm, is
 * carried exactly as the query supplies it.
 */
namespace Model
{
    /// <summary>
    /// 用户（tb_user，qxm 权限码由 DbUpdateBLL 加列）
    /// </summary>
    public class Tb_User
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string username { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        public string phone { get; set; }
        public string qxm { get; set; }
        /// <summary>
        /// 工号（支付请求的操作员，为空时用 username）
        /// </summary>
        public string bm { get; set; }
        /// <summary>
        /// flag_state and flag_delete are plain ints; their meaning comes from the code that reads
        /// them.
        /// </summary>
        public int flag_state { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
