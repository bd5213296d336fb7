/*
 * Plain data holder: two settable string properties, no logic or validation.
 */
namespace Model
{
    /// <summary>
    /// 零售通（frxs）getToken 返回的数据
    /// </summary>
    public class FrxsTokenModel
    {
        public string token { get; set; }
        public string storeSysCode { get; set; }
    }
}
