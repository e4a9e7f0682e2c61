// Stand-in for Prime31's GooglePurchase: a paid product (only the stand-in's test seam GoogleIAB.testPayment makes one).
public class GooglePurchase
{
    public string productId { get; set; }
    public string type { get; set; }
    // No receipt or signature is ever made here.
    public string originalJson { get; }
    public string signature { get; }

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", type: " + type;
    }
}
