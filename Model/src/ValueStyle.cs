namespace Model
{
    /// <summary>
    /// 打印样式：fontSize 为 "1" 起的字号档，align left/center/right，fontWeight bold
    /// </summary>
    public class ValueStyle
    {
        public string fontSize { get; set; }
        public string align { get; set; }
        public string fontWeight { get; set; }
    }
}
