/// <summary>
/// サウンド. Cue numbers of SoundClipNameHelper's tables, played through SoundControl at the
/// SaveData.System volumes.
/// </summary>
public partial class GKJ1
{
	public Sound _Gkj1Sound = new Sound();

	/// <summary>
	/// The BGM cue playing: 0 (muon), as no BGM is ever played.
	/// </summary>
	public int BgmCtrlGet()
	{
		return 0;
	}

	/// <summary>
	/// The SE cue last played, 0 after a stop.
	/// </summary>
	public int SeCtrlGet()
	{
		return _Gkj1Sound.SeNo;
	}

	/// <summary>
	/// True while cue no is a looping SE still playing, one that a loaded game plays on.
	/// </summary>
	public bool SeCtrlInfo(int no)
	{
		return no == _Gkj1Sound.SeNo && SoundClipNameHelper.GetSeIsLoop((uint)no) && SoundControl.SharedInstance.IsPlaySE;
	}

	public class Sound
	{
		public int SeNo { get; private set; }

		/// <summary>
		/// mode is a Se.Mode. vol, pan and pitch of -1 keep the cue's own; no caller passes another.
		/// </summary>
		public void SePlay(int no, int mode, int vol, int pan, int pitch)
		{
			SeNo = no;
			SoundControl.SharedInstance.PlaySE(
				"_Sound/SE/" + SoundClipNameHelper.GetSeFileName((uint)no),
				SoundClipNameHelper.GetSeIsLoop((uint)no),
				SaveData.System.SeVolume);
		}

		public void SePause(bool pause)
		{
			SoundControl.SharedInstance.PauseSE(pause);
		}

		/// <summary>
		/// Normal is the only mode: the SE that SePlay plays.
		/// </summary>
		public void SeStop(int mode)
		{
			SeNo = 0;
			SoundControl.SharedInstance.StopSE();
		}

		public void BgmPause(bool pause)
		{
			SoundControl.SharedInstance.PauseBGM(pause);
		}

		public void BgmStop()
		{
			SoundControl.SharedInstance.StopBGM();
		}
	}

	/// <summary>
	/// SE cues of the screens' buttons.
	/// </summary>
	public static class SE
	{
		public static class GameSe
		{
			public const int DefaultButton	= (int)ClientConstValues.SE.SE_SYS_DECIDED;
			public const int TitleButton	= (int)ClientConstValues.SE.SE_SYS_DECIDED;
			public const int SinglyChoices	= (int)ClientConstValues.SE.SE_SYS_DECIDED;
			public const int EpisodeSelect	= (int)ClientConstValues.SE.SE_SYS_DECIDED;
			public const int BackButton		= (int)ClientConstValues.SE.SE_SYS_CANCEL;
		}
	}

	public static class Se
	{
		public enum Mode
		{
			Normal = 0,
		}
	}
}
