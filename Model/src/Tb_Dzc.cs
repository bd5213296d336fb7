/*
 * One electronic scale reached at ip and port. Tb_Dzc_Address rows point to it by id_dzc.
 */
namespace Model
{
    /// <summary>
    /// 电子秤（tb_dzc）
    /// </summary>
    public class Tb_Dzc
    {
        public string id { get; set; }
        public string mc { get; set; }
        public string ip { get; set; }
        public int port { get; set; }
        public int flag_type { get; set; }
    }
}
