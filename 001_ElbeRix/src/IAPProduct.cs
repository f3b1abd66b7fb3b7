/// <summary>
/// 課金アイテムのストアID. The index is GKJ1Purchase.BillingItemName.
/// </summary>
public static class IAPProduct
{
	public static readonly string[] IDList = {
		"scenario_all",	// 全シナリオ
		"scenario_2",	// 第二章
		"scenario_3",	// 第三章
		"scenario_4",	// 第四章
		"scenario_5",	// 第五章
	};
}
