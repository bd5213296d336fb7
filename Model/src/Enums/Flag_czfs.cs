namespace Model.Enums
{
    /// <summary>
    /// 商品称重方式（Line.flag_czfs）：0 计件，1 称重，2 剪切
    /// </summary>
    public enum Flag_czfs
    {
        计件 = 0,
        称重 = 1,
        剪切 = 2
    }
}
