/// <summary>
/// The parts of the game state that GamePlayStatus.CollectFrom takes for a save.
/// </summary>
public partial class GKJ1
{
	/// <summary>
	///	デモワーク
	/// It holds no field and saves no bytes.
	/// </summary>
	public class DEMOW : IStorable
	{
		public void Clear()
		{
		}

		public bool Save(System.IO.BinaryWriter writer)
		{
			return true;
		}

		public bool Load(System.IO.BinaryReader reader)
		{
			return true;
		}

		public void Copy(DEMOW src)
		{
		}
	}

	/// <summary>
	/// The touch buttons' status. BUTTON_DATA holds no field, so there is no status to keep.
	/// </summary>
	public class TouchButton
	{
		public void ButtonClearAll()
		{
		}

		public void BackupButtonStatus(BUTTON_DATA dst)
		{
		}
	}

	public static readonly TouchButton TouchBtn = new TouchButton();

	public int C_Cur_dx;	// カーソル位置X
	public int C_Cur_dy;	// カーソル位置Y

	/// <summary>
	/// The sub-mode is the one the play data's system work holds.
	/// </summary>
	public uint GetSubMode()
	{
		return SaveData.PlayData.GameFlag.System.submode;
	}

	/// <summary>
	/// Copies the play data's scene record into dst; no part of the record depends on the flag.
	/// </summary>
	public void CommonBackup(GAMESET_DATA dst, bool flag)
	{
		dst.CopyFrom(SaveData.PlayData.Record);
	}
}
