/*
 * Reply from the remote door-open service: a text code plus the device login data.
 */
namespace Model
{
    /// <summary>
    /// 远程开门服务返回
    /// </summary>
    public class ServiceModel
    {
        public string code { get; set; }
        public ServiceModelData data { get; set; }
    }
}
