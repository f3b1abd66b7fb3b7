/*
 * Asks the player to confirm loading a save. Open fills the dialog from a GameFlagData (episode,
 * chapter and character sprites and the save time) and shows either the suspend caption or the
 * auto-save caption. Yes fades out and closes with Yes when the episode is selectable. Otherwise
 * it shows a not-purchased notice, then fades out and closes with Purchase. No closes with No, and
 * the caller reacts through OnCloseEvent.
 */
using UnityEngine;
using Unity.Widget;

public class LoadDialog : Dialog {
    [SerializeField]
    private GameObject suspendLoadText;
    [SerializeField]
    private GameObject autoSaveLoadText;
    [SerializeField]
    private UISprite saveDataEpisodeNameSprite;
    [SerializeField]
    private UISprite saveDataChapterNameSprite;
    [SerializeField]
    private UISprite saveDataCharSprite;
    [SerializeField]
    private UILabel saveDataTimeText;
    [SerializeField]
    private UIButton noButton;

    private bool isFadeOut;
    private bool isSelectabledEpisode;

    public static LoadDialog Open(GameFlagData gameFlag, bool isAutoSave)
    {
        LoadDialog dialog = Dialog.Open<LoadDialog>(2);

        // If the screen was faded out when the dialog opened, the full-screen cover is made opaque
        // and the fade is cleared so the dialog shows over black. OnTapButtonNo restores the black
        // fade on cancel.
        dialog.isFadeOut = Unity.Widget.StepFade.IsOut;
        if (dialog.isFadeOut)
        {
            dialog.fullScreenCover.alpha = 1;
            Unity.Widget.StepFade.Clear();
        }

        // Computed once when the dialog opens; OnTapButtonYes branches on it.
        dialog.isSelectabledEpisode = EpisodeSelect.IsSelectableEpisode(gameFlag.ScenarioNum);

        dialog.suspendLoadText.SetActive(false == isAutoSave);
        dialog.autoSaveLoadText.SetActive(isAutoSave);
        SaveDataNavigator.SetSpriteName(dialog.saveDataEpisodeNameSprite, "storyname_" + SaveDataNavigator.GetScenarioSignature(gameFlag.ScenarioNum));
        SaveDataNavigator.SetSpriteName(dialog.saveDataChapterNameSprite, SaveDataNavigator.GetChapterSpriteName(gameFlag));
        SaveDataNavigator.SetSpriteName(dialog.saveDataCharSprite, "chara_" + SaveDataNavigator.GetScenarioSignature(gameFlag.ScenarioNum));
        dialog.saveDataTimeText.text = SaveDataNavigator.GetTimeString(gameFlag.SaveTime);

        return dialog;
    }

    private void Update()
    {
        // The back key acts as No, while no dialog (the not-purchased notice) is over this one.
        if (!IsCurrent) return;
        if (AndroidBackKey.IsPushed)
        {
            if (noButton != null)
            {
                noButton.Press(null);
            }
        }
    }

    public void OnTapButtonYes()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        if (isSelectabledEpisode)
        {
            // The back key is blocked for the whole fade and unblocked just before closing, so No
            // cannot be pressed mid-fade.
            AndroidBackKey.Block(float.MaxValue);
            StepFade.Out(Color.black, 2).FadeEndEvent += () =>
            {
                AndroidBackKey.Unblock();
                Close(ButtonTypes.Yes);
            };
        }
        else
        {
            var dialog = SystemDialog.Open(Localization.Get("DIALOG_ITEM_NOT_PURCHASE"), ButtonTypes.OK, true);
            dialog.OnCloseEvent += (btn) =>
            {
                // The fade starts only after the notice is closed, whichever button closed it.
                StepFade.Out(Color.black, 2).FadeEndEvent += () =>
                {
                    Close(ButtonTypes.Purchase);
                };
            };
        }
	}

    public void OnTapButtonNo()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_CANCEL);
        if (isFadeOut)
        {
            StepFade.OutInstantly(Color.black);
        }
        // Closing pops this dialog, and OnDispose resumes the main loop.
        Close(ButtonTypes.No);
    }
}
