/// <summary>
/// Keeps the player's settings: sound volumes, option toggles and one byte of cleared-episode bits.
/// The constructor calls Clear to set the defaults, and Save and Load use the same field order.
/// </summary>
public class SystemData : IStorable
{
	public float BgmVolume;		// BGMの音量
	public float SeVolume;		// SEの音量
	public bool EnabledViblation;	// バイブレーション機能が有効か
	public bool SkipAllMessage;		// メッセージを全部スキップするか
	public bool EnabledTouchMove;	// タップした場所に移動する機能が有効か
	public bool IsLowSpecMode;		// ローエンドPCモードか（リメイク版限定）
	private byte clearedScenario;	// 各章クリアフラグ（リメイク版限定）

	public SystemData()
	{
		Clear();
	}

	public void Clear()
	{
		BgmVolume = 0.7f;
		SeVolume = 0.7f;
		EnabledViblation = false;
		SkipAllMessage = false;
		EnabledTouchMove = false;
		IsLowSpecMode = false;
		clearedScenario = 0;
	}

	public bool Save(System.IO.BinaryWriter writer)
	{
		writer.Write(BgmVolume);
		writer.Write(SeVolume);
		writer.Write(EnabledViblation);
		writer.Write(SkipAllMessage);
		writer.Write(EnabledTouchMove);
		writer.Write(IsLowSpecMode);
		writer.Write(clearedScenario);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		BgmVolume = reader.ReadSingle();
		SeVolume = reader.ReadSingle();
		EnabledViblation = reader.ReadBoolean();
		SkipAllMessage = reader.ReadBoolean();
		EnabledTouchMove = reader.ReadBoolean();
		IsLowSpecMode = reader.ReadBoolean();
		clearedScenario = reader.ReadByte();
		return true;
	}

	/// <summary>
	/// ORs in the episode's bit; for example, episode 2 sets bit value 4. The byte holds episodes 0
	/// to 7, and the byte cast drops any higher bit, so IsEpisodeCleared then returns false.
	/// </summary>
	public void SetEpisodeClear(int episodeNum)
	{
		clearedScenario = (byte)(clearedScenario | (1 << episodeNum));
	}

	public bool IsEpisodeCleared(int episodeNum)
	{
		return ((clearedScenario & (1 << episodeNum)) != 0);
	}
}
