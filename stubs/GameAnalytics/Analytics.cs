// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): transactions are logged.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void Transaction(string productId, decimal amount, string currency, string receipt, string signature)
        {
            Debug.Log("[Unity Analytics] transaction " + productId + " " + amount + " " + currency);
        }
    }
}
