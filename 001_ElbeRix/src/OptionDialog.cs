/*
 * The settings dialog. Open takes a snapshot of the SystemData values into private fields and sets
 * the sliders and toggles from them. Each change handler writes straight into SaveData.System, so
 * a change takes effect at once. Close compares the snapshot with SystemData and saves only if
 * something differs, showing a waiting screen until the save callback runs. Update counts down the
 * sound mute timer and maps the Android back key to the license-close button or the back button.
 */
using UnityEngine;
using Unity.Widget;


public class OptionDialog : Dialog
{
    [SerializeField]
    private UISlider bgmVolumeSlider;
    [SerializeField]
    private UISprite bgmIcon;
    [SerializeField]
    private UISlider seVolumeSlider;
    [SerializeField]
    private UISprite seIcon;
    [SerializeField]
    private UIToggle viblationToggle;
    [SerializeField]
    private UIToggle msgSkipToggle;
    [SerializeField]
    private UIToggle ctrlTypeToggle;
    [SerializeField]
    private UIToggle lowSpecToggle;
    [SerializeField]
    private GameObject licenseWindow;
    [SerializeField]
    private GameObject licenseText_iOS;
    [SerializeField]
    private GameObject licenseText_Android;
    [SerializeField]
    private UIButton backButton;
    [SerializeField]
    private UIButton licenseCloseButton;

    /// <summary>
    /// This snapshot is taken at Open and compared only in Close, to decide whether a save is
    /// needed.
    /// </summary>
    private float bgmVolume;
    private float seVolume;
    private bool viblation;
    private bool msgSkip;
    private bool ctrlType;
    private bool lowSpec;

    // SEが連続で再生されるのを抑止するためのタイマ
    private float muteTimer;

    private bool isClosing;


    public static OptionDialog Open()
    {
        // The false puts the dialog above the UI layer. Its panel depth is 1000 + 100 × the dialog
        // count, so 1100 when it is the only dialog.
        var dialog = Dialog.Open<OptionDialog>(3, false);

        SystemData s = SaveData.System;

        // 連続再生を抑止するタイマを0.1秒に
        dialog.muteTimer    = 0.1f;

        dialog.bgmVolume    = s.BgmVolume;
        dialog.seVolume     = s.SeVolume;
        dialog.viblation    = s.EnabledViblation;
        dialog.msgSkip      = s.SkipAllMessage;
        dialog.ctrlType     = s.EnabledTouchMove;
        dialog.lowSpec      = s.IsLowSpecMode;

        dialog.bgmVolumeSlider.value    = s.BgmVolume;
        dialog.seVolumeSlider.value     = s.SeVolume;
        dialog.viblationToggle.value    = s.EnabledViblation;
        dialog.msgSkipToggle.value      = s.SkipAllMessage;
        dialog.ctrlTypeToggle.value     = s.EnabledTouchMove;
        dialog.lowSpecToggle.value      = s.IsLowSpecMode;

        dialog.isClosing     = false;

        AndroidBackKey.Block(1f);

        // The Android license text is always the one shown.
        dialog.licenseText_iOS.SetActive(false);
        dialog.licenseText_Android.SetActive(true);

        return dialog;
    }


    /// @name イベントリスナ
    /// @{

    public void OnValueChange_BGM()
    {
        // The slider writes the volume straight into SystemData. The icon sprite is
        // "sound_icon_01" for any value above 0 and "sound_icon_02" at exactly 0, and
        // MakePixelPerfect resizes the icon to the new sprite.
        SaveData.System.BgmVolume = this.bgmVolumeSlider.value;
        this.bgmIcon.spriteName = (this.bgmVolumeSlider.value > 0) ? "sound_icon_01" : "sound_icon_02";
        this.bgmIcon.MakePixelPerfect();
    }

    public void OnValueChange_SE()
    {
        SaveData.System.SeVolume = this.seVolumeSlider.value;
        this.seIcon.spriteName = (this.seVolumeSlider.value > 0) ? "sound_icon_01" : "sound_icon_02";
        this.seIcon.MakePixelPerfect();
    }

    public void OnValueChange_Viblation()
    {
        PlayChangeValuleSE();
        SaveData.System.EnabledViblation = this.viblationToggle.value;
    }

    public void OnValueChange_MsgSkip()
    {
        PlayChangeValuleSE();
        SaveData.System.SkipAllMessage = this.msgSkipToggle.value;
    }

    public void OnValueChange_CtrlType()
    {
        PlayChangeValuleSE();
        SaveData.System.EnabledTouchMove = this.ctrlTypeToggle.value;
    }

    public void OnValueChange_LowSpec()
    {
        PlayChangeValuleSE();
        SaveData.System.IsLowSpecMode = this.lowSpecToggle.value;
        // Reapplying the frame rate at once means AppCore.Update switches between one and two
        // main-loop steps per frame without waiting for a reboot.
        AppCore.SharedInstance.InitFrameRate();
    }

    public void OnTapButtonBack()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_CANCEL);
        Close(ButtonTypes.Back);
    }


    public void OnTapButtonLicenseOpen()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        var panel = licenseWindow.GetComponentInChildren<UIPanel>(true);
        // One above this dialog's panel depth, for example 1101 over 1100, so the license window
        // draws on top.
        panel.depth = this.GetComponent<UIPanel>().depth + 1;
        licenseWindow.SetActive(true);
    }

    public void OnTapButtonLicenseClose()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        licenseWindow.SetActive(false);
    }

    public void OnTapButtonDefault()
    {
        AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        // The mute timer is restarted so that setting several controls to defaults makes no burst
        // of sounds. The defaults are 0.7 for both volumes and off for every toggle, and they are
        // saved only on Close.
        this.muteTimer = 0.1f;
        this.bgmVolumeSlider.value = 0.7f;
        this.seVolumeSlider.value = 0.7f;
        this.viblationToggle.value = false;
        this.msgSkipToggle.value = false;
        this.ctrlTypeToggle.value = false;
        this.lowSpecToggle.value = false;
    }

    public override void Close(ButtonTypes tapButton)
    {
        SystemData s = SaveData.System;
        // Exact float comparison against the snapshot: if nothing differs, the dialog closes at
        // once with no save.
        if (this.bgmVolume == s.BgmVolume &&
            this.seVolume == s.SeVolume &&
            this.viblation == s.EnabledViblation &&
            this.msgSkip == s.SkipAllMessage &&
            this.ctrlType == s.EnabledTouchMove &&
            this.lowSpec == s.IsLowSpecMode)
        {
            base.Close(tapButton);
            return;
        }

        // Until the save finishes, Update ignores the back key so the dialog is not closed twice.
        this.isClosing = true;

        bool isSaving = true;
        GKJ1.SaveDataNavi.Save(
            SaveData.FileTypes.System,
            (SaveDataNavigator.SaveResults result) =>
            {
                isSaving = false;
            }
        );

        // The waiting screen gets a condition that becomes true when the save callback runs. The
        // dialog really closes only when its OnHideEvent fires.
        WaitingScreenShader.Appear(() => (isSaving == false)).OnHideEvent += () =>
        {
            this.isClosing = false;
            base.Close(tapButton);
        };
    }

    private void PlayChangeValuleSE()
    {
        if (this.muteTimer <= 0)
        {
            AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
        }
    }

    private void Update()
    {
        this.muteTimer -= Time.deltaTime;
        // Clamped at 0 so a long frame does not leave a large negative value.
        if (this.muteTimer < 0)
        {
            this.muteTimer = 0;
        }

        // The timer keeps counting even when another dialog covers this one; only the back-key
        // handling is skipped.
        if (IsCurrent == false) return;
        if (this.isClosing) return;

        if (AndroidBackKey.IsPushed)
        {
            // The back key closes the license window first when it is open, and only otherwise
            // presses the back button.
            if (licenseWindow.activeSelf)
            {
                if (licenseCloseButton != null)
                {
                    licenseCloseButton.Press(null);
                }
            }
            else
            {
                if (backButton != null)
                {
                    backButton.Press(null);
                }
            }
            // Blocking for 0.5 s keeps one press from being handled on the following frames as
            // well.
            AndroidBackKey.Block(0.5f);
        }
    }
}
