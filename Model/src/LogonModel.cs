/*
 * Keeps the logged-in cashier and shop in static properties, shared across the whole process.
 */
namespace Model
{
    /// <summary>
    /// 当前登录的收银员与门店
    /// </summary>
    public class LogonModel
    {
        public static Tb_User user { get; set; }
        public static Tb_Shop shop { get; set; }
    }
}
