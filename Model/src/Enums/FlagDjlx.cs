namespace Model.Enums
{
    /// <summary>
    /// 单据类型，其名称存入 bm_djlx
    /// </summary>
    public enum FlagDjlx
    {
        零售单 = 0
    }
}
