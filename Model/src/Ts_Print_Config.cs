/*
 * Plain print-configuration record with no logic; Ts_Print_Config_Query extends it with
 * mc_template.
 */
namespace Model
{
    /// <summary>
    /// 小票打印配置（ts_print_config）
    /// </summary>
    public class Ts_Print_Config
    {
        public string id { get; set; }
        public string id_template { get; set; }
        public string printname { get; set; }
        public int flag_type { get; set; }
    }
}
