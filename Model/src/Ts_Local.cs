namespace Model
{
    /// <summary>
    /// 本地设置（ts_local：bm 键，value 值）
    /// </summary>
    public class Ts_Local
    {
        public string bm { get; set; }
        public string value { get; set; }
    }
}
