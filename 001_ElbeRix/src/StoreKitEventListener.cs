/// <summary>
/// 課金失敗の種類.
/// </summary>
public class StoreKitEventListener
{
	public enum ErrorType
	{
		PurchaseFailed,
	}
}
