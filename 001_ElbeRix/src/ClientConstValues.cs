/// <summary>
/// クライアント定数.
/// </summary>
public static class ClientConstValues
{
	/// <summary>
	/// SE cues of SoundClipNameHelper's SE table that the dialogs play.
	/// </summary>
	public enum SE
	{
		SE_SYS_DECIDED			= 2,	// 決定
		SE_SYS_CANCEL			= 3,	// キャンセル
		SE_EVE_STAG_SELECTED	= 2,	// セーブ決定: the decide cue
	}
}
