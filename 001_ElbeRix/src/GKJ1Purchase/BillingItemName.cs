namespace GKJ1Purchase {

	/// <summary>
	/// アイテム名.ストア名ではありません。
	/// </summary>
	public enum BillingItemName {
		All = 0,	// 全シナリオ購入用

		/// <summary>
		/// Scenario_2 follows All and is 1; there is no first-chapter item.
		/// </summary>
		Scenario_2,	// 第二章
		Scenario_3,	// 第三章
		Scenario_4,	// 第四章
		Scenario_5,	// 第五章

		/// <summary>
		/// Max counts the entries, so it can size arrays indexed by this enum.
		/// </summary>
		Max,
	}
}
