/*
 * Device login data returned by the remote door-open service: store logo, store name, key and
 * fixedValue, all as text.
 */
namespace Model
{
    /// <summary>
    /// 远程开门设备登录信息
    /// </summary>
    public class ServiceModelData
    {
        public string storelogo { get; set; }
        public string stroeName { get; set; }
        public string key { get; set; }
        public string fixedValue { get; set; }
    }
}
