/*
 * Plain data record holding one value per column, scoped by id_masteruser and id_shop, with no
 * logic.
 */
namespace Model
{
    /// <summary>
    /// 自助店配置（tb_selfstoreconfig）
    /// </summary>
    public class Tb_SelfstoreConfig
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string parmcode { get; set; }
        public string parmvalue { get; set; }
    }
}
