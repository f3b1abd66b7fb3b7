/*
 * Save confirmation dialog that shows the current play position next to the slot it will replace,
 * and writes the save when Yes is tapped. Open fills both areas, pauses sound effects in suspend
 * mode and blocks the back key for a moment. OnTapButtonYes copies the play data into
 * SaveData.SuspendData and saves asynchronously. It waits behind a waiting screen before showing
 * the result. Close undoes the sound pauses that this dialog made.
 */
using UnityEngine;
using System;

public class SaveDialog : Dialog
{
	public event Action<Dialog.ButtonTypes> OnTapButtonEvent;

	[SerializeField]
	private UISprite saveDataEpisodeNameSprite;
	[SerializeField]
	private UISprite saveDataChapterNameSprite;
	[SerializeField]
	private UISprite saveDataCharSprite;

	[SerializeField]
	private UISprite deleteDataIndexSprite;
	[SerializeField]
	private UISprite deleteDataEpisodeNameSprite;
	[SerializeField]
	private UISprite deleteDataChapterNameSprite;
	[SerializeField]
	private UISprite deleteDataCharSprite;
	[SerializeField]
	private UILabel deleteDataTimeText;
	[SerializeField]
	private UISprite deleteDataEmptyTextSprite;

	// 上書き確認
	[SerializeField]
	private UIButton noButton;

	private SaveData.FileTypes saveFileType;
	private int savedTutorialID;

	/// <summary>
	/// Set only in LateUpdate, once this dialog has paused BGM, so Close resumes BGM only if it was
	/// paused here.
	/// </summary>
	private bool isPausedBGM = false;
	private bool isSuspendMode = false;

	public static SaveDialog Open(SaveData.FileTypes type, bool isSuspendMode)
	{
		var self = Dialog.Open<SaveDialog>((int)Dialog.Type.FULL, false, true, 1f);
		self.saveFileType = type;
		self.isSuspendMode = isSuspendMode;

		// セーブ中はSEを消す
		if (isSuspendMode) {
			AppCore.SharedInstance.Gkj1._Gkj1Sound.SePause (true);
		}

		// 保存エリアのスプライトを更新
		{
			GameFlagData gameflag = SaveData.PlayData.GameFlag;

			// シナリオスプライトの設定
			SaveDataNavigator.SetSpriteName(
				self.saveDataEpisodeNameSprite, "storyname_" + SaveDataNavigator.GetScenarioSignature(gameflag.ScenarioNum));
			SaveDataNavigator.SetSpriteName(
				self.saveDataChapterNameSprite, SaveDataNavigator.GetChapterSpriteName(gameflag));
			SaveDataNavigator.SetSpriteName(
				self.saveDataCharSprite, "chara_" + SaveDataNavigator.GetScenarioSignature(gameflag.ScenarioNum));

			// Without suspend data, the area for the replaced slot shows only the empty-slot
			// sprite.
			if (SaveData.SuspendData.Exists) {
				gameflag = SaveData.SuspendData.PlayData.GameFlag;

				// シナリオスプライトの設定
				SaveDataNavigator.SetSpriteName(
					self.deleteDataEpisodeNameSprite, "storyname_" + SaveDataNavigator.GetScenarioSignature(gameflag.ScenarioNum));
				SaveDataNavigator.SetSpriteName(
					self.deleteDataChapterNameSprite, SaveDataNavigator.GetChapterSpriteName(gameflag));
				SaveDataNavigator.SetSpriteName(
					self.deleteDataCharSprite, "chara_" + SaveDataNavigator.GetScenarioSignature(gameflag.ScenarioNum));
				self.deleteDataTimeText.text = SaveDataNavigator.GetTimeString(gameflag.SaveTime);
			}
			else {
				self.deleteDataIndexSprite.gameObject.SetActive(false);
				self.deleteDataEpisodeNameSprite.gameObject.SetActive(false);
				self.deleteDataChapterNameSprite.gameObject.SetActive(false);
				self.deleteDataCharSprite.gameObject.SetActive(false);
				self.deleteDataTimeText.gameObject.SetActive(false);
				
				self.deleteDataEmptyTextSprite.gameObject.SetActive(true);
			}
		}

		AndroidBackKey.Block(1.0f);

		return self;
	}

	void LateUpdate()
	{
		// Runs every frame in suspend mode and pauses BGM again whenever it is playing, even while
		// another dialog is on top.
		if (this.isSuspendMode) {
			if (SoundControl.SharedInstance.IsPlayBGM) {
				AppCore.SharedInstance.Gkj1._Gkj1Sound.BgmPause(true);
				this.isPausedBGM = true;
			}
		};

		if (!IsCurrent) return;

		// The back key acts as the No button, and further back input is then blocked for half a
		// second.
		if (AndroidBackKey.IsPushed)
		{
			if (this.noButton != null) this.noButton.Press();

			AndroidBackKey.Block(0.5f);
		}
	}

	// 保存事前
	public void OnTapButtonYes()
	{
		bool isSaving = true;
		SaveDataNavigator.SaveResults saveResult = SaveDataNavigator.SaveResults.None;

		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_EVE_STAG_SELECTED);

		if (OnTapButtonEvent != null) OnTapButtonEvent(Dialog.ButtonTypes.Yes);

		// A save type with the Chapter bit copies only the game flags. Any other type copies the
		// full play data and collects state from AppCore.gkj1.
		if ((this.saveFileType & SaveData.FileTypes.Chapter) != 0) {
			// サスペンド情報と置換する
			SaveData.SuspendData.CopyFrom(SaveData.PlayData.GameFlag, SaveData.RetryData);
		} else {
			SaveData.SuspendData.CopyFrom(SaveData.PlayData, SaveData.RetryData);
			SaveData.SuspendData.PlayData.CollectFrom(AppCore.gkj1);
		}

		// The callback records the result and clears isSaving, which the waiting screen below
		// polls to know when to hide.
		GKJ1.SaveDataNavi.Save(this.saveFileType,
		                       result => { saveResult = result; isSaving = false; });

		// 保存完了まで待つ
		Unity.Widget.WaitingScreenShader.Appear(() => !isSaving).OnHideEvent += (() =>
		{
			// それぞれ成功、失敗、空き容量無しのダイアログを出す
			if (saveResult == SaveDataNavigator.SaveResults.Success)
			{
				// Only a successful save closes this dialog, and only after the message dialog
				// closes; both failure messages leave it open.
				SystemDialog.Open(Localization.Get("SYS_DLG_SAVE_SUCCESS"), Dialog.ButtonTypes.OK, false)
					.OnCloseEvent += (_)  =>
				{
					Close(Dialog.ButtonTypes.Yes);
				};
			}
			else if (saveResult == SaveDataNavigator.SaveResults.NoCapacity)
			{
				SystemDialog.Open(Localization.Get("SYS_DLG_SAVE_FAILED_NOCAPACITY"), Dialog.ButtonTypes.OK, false);
			}
			else
			{
				SystemDialog.Open(Localization.Get("SYS_DLG_SAVE_FAILED"), Dialog.ButtonTypes.OK, false);
			}
		});
	}

	public void OnTapButtonNo()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_CANCEL);
		
		// No closes the dialog without saving, and OnTapButtonEvent is raised before the close.
		if (OnTapButtonEvent != null) OnTapButtonEvent(Dialog.ButtonTypes.No);

		Close(Dialog.ButtonTypes.No);
	}

	public void OnTapButtonTitle()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
		
		if (OnTapButtonEvent != null) OnTapButtonEvent(Dialog.ButtonTypes.Title);

		SystemDialog.Open(Localization.Get("SYS_DLG_GOTO_TITLE_NOSAVE"), Dialog.ButtonTypes.YesNo, false)
			.OnCloseEvent += (tapButton) =>
		{
			if (tapButton == Dialog.ButtonTypes.Yes)
			{
				// Closing with Title makes Close skip resuming BGM; the title scene loads once the
				// black fade out ends.
				Close(Dialog.ButtonTypes.Title);

				Unity.Widget.StepFade.Out(Color.black, 2).FadeEndEvent += () =>
				{
					ScreenNavigator.SharedInstance.GoToSceneTitle();
				};
			}
		};
	}

	public void OnTapButtonOption()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);

		if (OnTapButtonEvent != null) OnTapButtonEvent(Dialog.ButtonTypes.Option);

		// Opens the option dialog on top while this dialog stays open.
		OptionDialog.Open();
	}

	public override void Close(Dialog.ButtonTypes tapButton)
	{
		base.Close(tapButton);

		Tutorial.DisplayPrevSetGuide();

		if (tapButton != Dialog.ButtonTypes.Title) {
			if (this.isPausedBGM) {
				AppCore.SharedInstance.Gkj1._Gkj1Sound.BgmPause(false);
			}
		};
		// Sound effects are resumed on every close, even when Open did not pause them.
		AppCore.SharedInstance.Gkj1._Gkj1Sound.SePause(false);
	}
}
