namespace Model
{
    /// <summary>
    /// GetShopspByBarcode 返回的商品来源（"server" 为云端商品）
    /// </summary>
    public class Tb_ShopspService
    {
        public string source { get; set; }
    }
}
