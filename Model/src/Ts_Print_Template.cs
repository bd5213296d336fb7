namespace Model
{
    /// <summary>
    /// 小票打印模板 (the list PrinterBLL.GetTemplate downloads and keeps in PublicUtil._Print_Templates).
    /// </summary>
    public class Ts_Print_Template
    {
        public string Id { get; set; }
        /// <summary>纸宽 58/76/80</summary>
        public int Size { get; set; }
        /// <summary>模板布局 (JSON)</summary>
        public string Attribute { get; set; }
        /// <summary>打印份数</summary>
        public int Count { get; set; }
        /// <summary>份数间隔（秒）</summary>
        public int Sleep { get; set; }
        public int Blank { get; set; }
    }
}
