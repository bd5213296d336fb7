/*
 * Row shape for permission queries: function code, name, version, type and an allowed minimum and
 * maximum value.
 */
namespace Model
{
    /// <summary>
    /// 功能/数据权限（tb_pos_function 与角色授权的查询结果）
    /// </summary>
    public class Authen
    {
        public decimal maxvalue { get; set; }
        public decimal minvalue { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public string version { get; set; }
        public string flag_type { get; set; }
    }
}
