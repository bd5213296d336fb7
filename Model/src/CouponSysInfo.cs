/*
 * Holds the member system's address together with the app id and key that go with it.
 */
namespace Model
{
    /// <summary>
    /// 会员系统地址与接入密钥
    /// </summary>
    public class CouponSysInfo
    {
        public string URL { get; set; }
        public string APPID { get; set; }
        public string APPKEY { get; set; }
    }
}
