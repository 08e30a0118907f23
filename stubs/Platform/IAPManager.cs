// Stand-in for the in-app purchase manager. There is no store here: no product is known, and a
// purchase is never paid.
public static class IAPManager
{
    public static Zenmetor.IAP.IIAPProduct GetProduct(string productID) { return null; }

    public static void StartTransaction(string productID) { ADebug.Log("IAP: no store, " + productID + " not paid"); }
}

namespace Zenmetor.IAP
{
    /// <summary>A product as the store sells it.</summary>
    public interface IIAPProduct
    {
        string priceAsString { get; }
        string currencyCode { get; }
    }
}
