// Sound effects: AppCore.PlaySE and the game's sound object over a booted AppCore.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static GKJ1.Sound Boot()
	{
		Scene.Fresh();
		Scene.Boot();
		return AppCore.gkj1._Gkj1Sound;
	}

	static AudioSource SeSource()
	{
		return SoundControl.SharedInstance.GetComponents<AudioSource>().Single(s => s.clip != null);
	}

	// The cue's SE file played at the SE volume.
	[Fact]
	public void PlaySE_PlaysTheCuesFileAtSeVolume()
	{
		Boot();
		SaveData.System.SeVolume = 0.4f;
		AppCore.PlaySE(23);

		Assert.Equal("SE_OLD_26", StandIn.SoundsPlayed.Last());
		AudioSource se = SeSource();
		Assert.Equal(0.4f, se.volume);
		Assert.False(se.loop);
		Assert.True(se.isPlaying);
		// A resume, as a closing save dialog sends it, leaves a playing SE playing.
		AppCore.gkj1._Gkj1Sound.SePause(false);
		Assert.True(se.isPlaying);
	}

	// A looping SE pauses, resumes and stops; a save keeps it only while it plays, never a one-shot.
	[Fact]
	public void LoopingSe_PauseResumeStop_SaveKeepsItOnlyWhilePlaying()
	{
		GKJ1.Sound sound = Boot();
		var status = new GamePlayStatus();
		Func<int> saved = () => { status.CollectFrom(AppCore.gkj1); return status.GameUse.now_se; };

		AppCore.PlaySE(27);
		Assert.True(SeSource().loop);
		Assert.Equal(27, saved());
		sound.SePause(true);
		Assert.False(SoundControl.SharedInstance.IsPlaySE);
		Assert.Equal(0, saved());
		sound.SePause(false);
		Assert.Equal(27, saved());
		sound.SeStop((int)GKJ1.Se.Mode.Normal);
		sound.SePause(false);
		Assert.False(SeSource().isPlaying);
		Assert.Equal(0, AppCore.gkj1.SeCtrlGet());

		AppCore.PlaySE(2);
		Assert.Equal(2, AppCore.gkj1.SeCtrlGet());
		Assert.Equal(0, saved());
	}
}
