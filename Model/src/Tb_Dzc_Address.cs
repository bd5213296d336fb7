/*
 * Ties goods item id_sp to an int address on the scale named by id_dzc.
 */
namespace Model
{
    /// <summary>
    /// 电子秤地址（tb_dzc_address）
    /// </summary>
    public class Tb_Dzc_Address
    {
        public string id { get; set; }
        public string id_dzc { get; set; }
        public string id_sp { get; set; }
        public int address { get; set; }
    }
}
