/*
 * Message dialog with any mix of OK, Yes and No buttons, chosen by ButtonTypes bit flags. Open
 * shows each button whose bit is set and keeps the flags so the Android back key can press a
 * matching button. The simple helpers run a callback when the dialog closes. A tap closes the
 * dialog unless an OnTapButtonEvent handler returns false.
 */
using System;
using UnityEngine;

public class SystemDialog : Dialog
{
	/// <summary>
	/// Return true to let the tap close the dialog, or false to keep it open; with several
	/// handlers, only the last handler's return value counts.
	/// </summary>
	public delegate bool OnTapButtonDelegate(SystemDialog self, ButtonTypes tapButton);
	public event OnTapButtonDelegate OnTapButtonEvent;

	[SerializeField]
	private UIButton buttonOK;
	[SerializeField]
	private UIButton buttonYes;
	[SerializeField]
	private UIButton buttonNo;
	[SerializeField]
	private UILabel message;

	private ButtonTypes displayButton;

	public static SystemDialog Open(
		string message = null,
		ButtonTypes dispBtns = ButtonTypes.OK,
		bool isUnderFade = false)
	{
		var self = Dialog.Open<SystemDialog>((int)Dialog.Type.SYSTEM, isUnderFade, false, 0.5f);

		if (self.buttonOK != null)
			self.buttonOK.gameObject.SetActive((dispBtns & ButtonTypes.OK) != 0);
		if (self.buttonYes != null)
			self.buttonYes.gameObject.SetActive((dispBtns & ButtonTypes.Yes) != 0);
		if (self.buttonNo != null)
			self.buttonNo.gameObject.SetActive((dispBtns & ButtonTypes.No) != 0);
		if (self.message != null)
			self.message.text = message;

		self.displayButton = dispBtns;

		AndroidBackKey.Block(1.0f);

		return self;
	}

	public static SystemDialog OpenSimpleOkDialog(string message, Action didTapButton = null)
	{
		var dialog = Open(message, ButtonTypes.OK);
		// The callback runs for whatever button closed the dialog.
		dialog.OnCloseEvent += (tapButton) => { if (didTapButton != null) didTapButton(); };

		return dialog;
	}

	public static SystemDialog OpenSimpleYesNoDialog(string message, Action didYesButton = null, Action didNoButton = null)
	{
		var dialog = Open(message, ButtonTypes.YesNo);
		dialog.OnCloseEvent += (tapButton) =>
		{
			// Any other closing button runs neither callback.
			if (tapButton == ButtonTypes.Yes && didYesButton != null) didYesButton();
			if (tapButton == ButtonTypes.No && didNoButton != null) didNoButton();
		};
		
		return dialog;
	}

	void LateUpdate()
	{
		// 最前ダイアログじゃなければ戻るキーを受け取らない
		if (!IsCurrent) return;

		if (AndroidBackKey.IsPushed)
		{
			// OK takes priority when it is shown; otherwise No is pressed. A dialog that shows
			// neither gets no back-key action.
			if ((this.displayButton & ButtonTypes.OK) != 0)
			{
				// OKのみ
				if (this.buttonOK != null) this.buttonOK.Press();
			}
			else if ((this.displayButton & ButtonTypes.No) != 0)
			{
				// YesNoのみNo
				if (this.buttonNo != null) this.buttonNo.Press();
			}
		}
	}

	public void OnTapButtonOK()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
		
		if (this.OnTapButtonEvent == null || this.OnTapButtonEvent(this, ButtonTypes.OK)) Close(ButtonTypes.OK);
	}

	public void OnTapButtonYes()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_DECIDED);
		
		if (this.OnTapButtonEvent == null || this.OnTapButtonEvent(this, ButtonTypes.Yes)) Close(ButtonTypes.Yes);
	}

	public void OnTapButtonNo()
	{
		// SE
		AppCore.PlaySE((int)ClientConstValues.SE.SE_SYS_CANCEL);
		
		if (this.OnTapButtonEvent == null || this.OnTapButtonEvent(this, ButtonTypes.No)) Close(ButtonTypes.No);
	}
}
