// Stand-in for Prime31's GoogleSkuInfo: a product the store lists. No price is set up here, so the price is empty, in US dollars.
public class GoogleSkuInfo
{
    internal GoogleSkuInfo(string productId)
    {
        this.productId = productId;
    }

    public string productId { get; private set; }
    public string price { get { return string.Empty; } }
    public string priceCurrencyCode { get { return "USD"; } }
}
