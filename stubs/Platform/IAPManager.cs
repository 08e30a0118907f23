// Stand-in for the in-app purchase manager. There is no store here: no product is known, and a
// purchase is never paid. An order still gets a receipt, which is handed to the game's purchase
// callback; the server finds it unpaid.
public static class IAPManager
{
    /// <summary>The store this stand-in names on its receipts.</summary>
    public const string STORE = "standin";

    /// <summary>Gets each purchase the store reports: the product, the store and the receipt.</summary>
    public static System.Action<string, string, string> PurchaseCallback;

    public static Zenmetor.IAP.IIAPProduct GetProduct(string productID) { return null; }

    public static void StartTransaction(string productID)
    {
        ADebug.Log("IAP: no store, " + productID + " not paid");
        if (PurchaseCallback != null)
        {
            PurchaseCallback(productID, STORE, System.Guid.NewGuid().ToString());
        }
    }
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
