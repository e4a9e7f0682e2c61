// Stand-in for Prime31's GooglePurchase: a paid product (only the stand-in's test seam GoogleIAB.testPayment makes one).
public class GooglePurchase
{
    public string productId { get; set; }
    public string type { get; set; }
    public string originalJson { get; set; }
    public string signature { get; set; }

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", type: " + type;
    }
}
