// Stand-in for the app store's in-app purchase: a product id in, paid or unpaid out. It always
// answers unpaid; only a test may put another answer in Pay.
using System;

public static class AppStore
{
	public static Func<string, bool> Pay = id => false;

	/// <summary>Asks the store to sell the product; true when it was paid for.</summary>
	public static bool Purchase(string productId)
	{
		bool paid = Pay(productId);
		Console.WriteLine("[store] purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
		return paid;
	}
}
