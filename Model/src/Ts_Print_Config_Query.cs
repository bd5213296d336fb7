/*
 * Inherits every Ts_Print_Config property and adds one string for query results.
 */
namespace Model
{
    /// <summary>
    /// 打印配置及其模板名（查询结果）
    /// </summary>
    public class Ts_Print_Config_Query : Ts_Print_Config
    {
        public string mc_template { get; set; }
    }
}
