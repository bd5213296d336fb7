/*
 * Holds the shop and user data that the single sign-on returns. It is a plain property bag with no
 * logic of its own.
 */
namespace Model
{
    /// <summary>
    /// 单点登录（ThirdLogin）返回的门店与用户信息
    /// </summary>
    public class BasicInfoModel
    {
        public string appserviceadress { get; set; }
        public string bm_shop { get; set; }
        public string busin_url { get; set; }
        public string data_url { get; set; }
        /// <summary>
        /// date_now and init_date are strings, so any date parsing is left to the code that reads
        /// them.
        /// </summary>
        public string date_now { get; set; }
        public string discern_no { get; set; }
        /// <summary>
        /// flag_industry is the only int field; every other value stays text.
        /// </summary>
        public int flag_industry { get; set; }
        public string id_cyuser { get; set; }
        public string id_shop { get; set; }
        public string id_shop_master { get; set; }
        public string id_user { get; set; }
        public string id_user_master { get; set; }
        public string init_date { get; set; }
        public string mc_shop { get; set; }
        public string mc_user { get; set; }
        public string ticket { get; set; }
        public string pic_url { get; set; }
        public string version { get; set; }
    }
}
