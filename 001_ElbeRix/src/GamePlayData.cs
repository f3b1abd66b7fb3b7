/// <summary>
/// ゲーム再開のためのデータ
/// </summary>
public class GamePlayData : IStorable, ICopyable<GamePlayData>
{
	public GamePlayData()
	{
		PlayData = new GamePlayStatus();
		RetryData = new GamePlayStatus();
	}

	/// <summary>
	/// A cleared PlayData has a default SaveTime with 0 ticks, so Exists stays false until flags
	/// are saved or loaded.
	/// </summary>
	public bool Exists { get { return SaveTime.Ticks > 0; } }

	public System.DateTime SaveTime { get { return PlayData.GameFlag.SaveTime; } }

	public bool IsChapterSaved { get; private set; }

	public GamePlayStatus PlayData { get; private set; }

	public GamePlayStatus RetryData { get; private set; }

	public void Clear()
	{
		PlayData.Clear();
		RetryData.Clear();
	}

	public bool Save(System.IO.BinaryWriter writer)
	{
		// The chapter-save flag is written first, then the current state and the retry state; a
		// part that fails stops the write and returns false.
		writer.Write(IsChapterSaved);
		if(!PlayData.Save(writer))
		{
			return false;
		}
		if(!RetryData.Save(writer))
		{
			return false;
		}
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		IsChapterSaved = reader.ReadBoolean();
		if(!PlayData.Load(reader))
		{
			return false;
		}
		if(!RetryData.Load(reader))
		{
			return false;
		}
		return true;
	}

	public void CopyFrom(GamePlayData src)
	{
		IsChapterSaved = src.IsChapterSaved;
		PlayData.CopyFrom(src.PlayData);
		RetryData.CopyFrom(src.RetryData);
	}

	public void CopyFrom(GamePlayStatus play, GamePlayStatus retry) 
	{
		IsChapterSaved = false;
		PlayData.CopyFrom(play);
		RetryData.CopyFrom(retry);
	}

	/// <summary>
	/// PlayData is cleared before the flags are copied in, so only GameFlag carries data; swapping
	/// these two steps would wipe the copied flags.
	/// </summary>
	public void CopyFrom(GameFlagData src, GamePlayStatus retry) 
	{
		IsChapterSaved = true;
		PlayData.Clear();
		RetryData.CopyFrom(retry);
		PlayData.GameFlag.CopyFrom(src);
	}
}
