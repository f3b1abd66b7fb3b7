namespace GKJ1Purchase
{
	/// <summary>
	/// Dialog prefab indices in DialogDataHolder, after Dialog.Type and Load, Option and Retry.
	/// </summary>
	public enum Depth
	{
		PurchaseWindow = 5,
	}
}
