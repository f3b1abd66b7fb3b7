using System;
using ElbeRix.Unity.IO;

/// <summary>
/// オプション課金データ.
/// </summary>
public class OptionalData
{
	private EntangledInt m_flag;	// 暗号化フラグ
	private string m_name;			// 名前（商品情報）

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="id">課金ID</param>
	public OptionalData(string id)
	{
		m_name = MCEncryptHelper.ToHashKey(id);
		// The initial value is even, so the flag starts cleared.
		m_flag = new EntangledInt(124613854);
	}

	/// <summary>
	/// 暗号化名を取得.
	/// </summary>
	/// <returns>暗号化名</returns>
	public string GetName()
	{
		return m_name;
	}

	/// <summary>
	/// フラグの取得.
	/// </summary>
	/// <returns>フラグ</returns>
	public bool GetFlag()
	{
		return (m_flag.Value & 1) != 0;
	}

	/// <summary>
	/// フラグの設定.
	/// </summary>
	/// <param name="bFlg">設定値</param>
	public void SetFlag(bool bFlg)
	{
		if(bFlg) {
			// Only the lowest bit holds the flag, and the rest is random. A draw of 21 stores 43
			// when set, 42 when clear. Halving the range keeps the shift from overflowing.
			m_flag.Value = ((UnityEngine.Random.Range(int.MinValue >> 1, int.MaxValue >> 1) << 1) | 1);
		}
		else {
			m_flag.Value = (UnityEngine.Random.Range(int.MinValue >> 1, int.MaxValue >> 1) << 1);
		}
	}
}
