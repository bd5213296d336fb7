/*
 * Each member's value is the paper width itself, so casting gives millimetres directly.
 */
namespace Model.Enums
{
    /// <summary>
    /// 小票纸宽（毫米）
    /// </summary>
    public enum PaperWidth
    {
        mm_58 = 58,
        mm_76 = 76,
        mm_80 = 80
    }
}
