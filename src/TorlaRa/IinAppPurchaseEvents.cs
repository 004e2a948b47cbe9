namespace TorlaRa{
	/// <summary>
	/// What a caller of AndroidInAppPurchases.PurchaseItem is told once its item is bought.
	/// </summary>
	public interface IinAppPurchaseEvents{
		void PurchaseSuccessful(string sku);
	}
}
