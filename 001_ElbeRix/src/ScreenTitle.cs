/*
 * Drives the title screen. Start positions the Android buttons and resets game state and sound. It
 * then runs any one-shot hooks and waits for the hook coroutine before fading in. Update handles
 * the Android back key and a hidden tap sequence that shows a label. It also shows the menu
 * buttons on the first tap. Buttons open the resume, episode, purchase and option flows. The
 * purchase callback opens the episode picker or only unlocks an episode bit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GKJ1;
using static SaveData;

public class ScreenTitle : MonoBehaviour
{
    /// <summary>
    /// A one-shot flag that Start clears after checking it.
    /// </summary>
    public static bool SkipOnceFadeIn = false;

	/// <summary>
	/// The hooks are cleared after one use, so each subscription runs at most once per Start.
	/// </summary>
	public static event OnStartTitleCoroutine OnStartCoroutine; 
	public static event System.Action<ScreenTitle> OnStartAction;

    public delegate IEnumerator OnStartTitleCoroutine(ScreenTitle title);

	[SerializeField] UISprite tapScreenSprite = default;
	[SerializeField] UISprite background = default;
	[SerializeField] UIButton optionButton  = default;
	[SerializeField] GameObject objectsWhenNoneSaveData  = default;
	[SerializeField] GameObject objectsWhenExistsSaveData = default;
    [SerializeField] EpisodeSelect episodeSelect = default;
	public EpisodeSelect EpisodeSelector{ get{ return episodeSelect; } }

	TextAsset text;
	int count;
	float starttime;

	[SerializeField] UILabel label; 

	#region Android Button Pos
	[SerializeField]
	[Header("Android Button Pos")]
	Vector2 buttonAnchorA1Pos = Vector2.zero;

	[SerializeField]
	[Space(15)]
	GameObject buttonAnchorA1 =null;

	[SerializeField]
	GameObject buttonAnchorA2 =null;

	[SerializeField]
	[Space(5)]
	Vector2 buttonAnchorB1Pos = new Vector2(0f, 74f);

	[SerializeField]
	Vector2 buttonAnchorB2Pos = new Vector2(0f, -74f);

	[SerializeField]
	GameObject buttonAnchorB1 =null;

	[SerializeField]
	GameObject buttonAnchorB2 =null;

	[SerializeField]
	GameObject buttonAnchorB3 = null;

	#endregion

	IEnumerator Start()
    {
		buttonAnchorA1.transform.localPosition = buttonAnchorA1Pos;
		buttonAnchorA2.SetActive(false);

		// The B anchors default to ±74 in local y; A2 and B3 are hidden.
		buttonAnchorB1.transform.localPosition = buttonAnchorB1Pos;
		buttonAnchorB2.transform.localPosition = buttonAnchorB2Pos;
		buttonAnchorB3.SetActive(false);


		AppCore.SharedInstance.Gkj1.G2.Init();
		AppCore.SharedInstance.Gkj1.G2S.Init();

		GKJ1Core.Init();
		AppCore.SharedInstance.Gkj1._Gkj1Sound.BgmStop();
		AppCore.SharedInstance.Gkj1._Gkj1Sound.SeStop((int)Se.Mode.Normal);
		AppCore.SharedInstance.Gkj1.SetEncountNum(0);

		if (OnStartAction != null)
		{
			OnStartAction(this);
			OnStartAction = null;
		}

		if (OnStartCoroutine != null)
		{
			var coroutine = StartCoroutine(OnStartCoroutine(this));
			OnStartCoroutine = null;

			// The fade-in waits for the hook coroutine to finish.
			yield return coroutine;
		}

		if (!SkipOnceFadeIn)
		{
			Unity.Widget.StepFade.In(fadeTime: 2);
		}

		SkipOnceFadeIn = false; // Reset

		// Loaded last, so the tap sequence in Update is inactive until Start has finished.
		text = Resources.Load("chr11") as TextAsset;
		count = 0;
    }

    void Update()
    {
		//バックボタンを押したとき
		if (!Dialog.Exists && !episodeSelect.IsActive && AndroidBackKey.IsPushed)
        {
            AndroidBackKey.OpenQuitDialog();
			return;
		}

		if (text != null)
		{
			// Six taps must alternate between the region at y 0 and the one at y 160, starting
			// with y 0.
			if (count >= 6)
			{
				if (TouchInput.IsTouched(128, 160, 32, 32))
				{//5回目はタッチされている間表示
					label.enabled = true;
					string test = string.Copy(text.text);
					if (code01.decode(ref test))
					{
						label.text = "error";
					}
					else
					{
						label.text = test;
					}
				}
				else
				{
					// Releasing the region hides the label and requires the full sequence again.
					count = 0;
					label.enabled = false;
				}
			}
			else
			{
				starttime += Time.deltaTime;
				// If 3 seconds pass before the sixth tap, count resets; e.g. five taps followed by
				// a pause start over.
				if (starttime >= (3.0f))
				{
					count = 0;
				}
				if (count == 0)
				{
					// While count is 0, the timer is re-zeroed every frame, so the 3-second window
					// starts at the first tap.
					starttime = Time.deltaTime;
				}
				if (count % 2 == 0)
				{
					if (TouchInput.IsTouched(128, 0, 32, 32) && TouchInput.IsTrigger())
					{
						count++;
					}
				}
				else
				{
					if (TouchInput.IsTouched(128, 160, 32, 32) && TouchInput.IsTrigger())
					{
						count++;
					}
				}
			}
		}

		// A locked touch input skips the tap-to-start handling.
		if (TouchInput.IsLock) return;

		//タップ入力待ち
		if (tapScreenSprite.gameObject.activeSelf)
        {
			if (TouchInput.IsTrigger())
            {
				AppCore.PlaySE(SE.GameSe.SinglyChoices);
				// The first tap swaps the tap prompt for the menu.
				SetSelectButtonsActivity(true);
            }
        }
	}



    public void OpenEpisodeSelect(int episodeNum)
    {
        episodeSelect.Open(episodeNum);
    }

	void SetSelectButtonsActivity(bool isActive)
	{
		bool isSuspending = SaveData.SuspendData.Exists;
		// When isActive, exactly one set is shown: the resume set if suspend data exists,
		// otherwise the new-game set.
		objectsWhenNoneSaveData.SetActive( !isSuspending &&  isActive);
		objectsWhenExistsSaveData.SetActive(isSuspending &&  isActive);

		tapScreenSprite.gameObject.SetActive(!isActive);
		background.gameObject.SetActive(isActive);
		optionButton.gameObject.SetActive(isActive);
	}

	public void OnTapResumeButton()
	{
		AppCore.PlaySE(SE.GameSe.TitleButton);

		LoadDialog.Open(SaveData.SuspendData.PlayData.GameFlag, false).OnCloseEvent += (Dialog.ButtonTypes tapButton) =>
		{
			if (tapButton == Dialog.ButtonTypes.Yes)
			{
				// A chapter save takes precedence over the plain suspend state.
				if (SuspendData.IsChapterSaved)
					GKJ1.SaveDataNavi.LoadFromChapter();
				else
					GKJ1.SaveDataNavi.LoadFromSuspend();
			}
			else if(tapButton == Dialog.ButtonTypes.Purchase)
				OpenPurchaseWindow();
		};
	}

	public void OnTapEpisodeButton()
	{
		AppCore.PlaySE(SE.GameSe.TitleButton);

		Unity.Widget.StepFade.Out().FadeEndEvent +=  ()  =>
		{
			episodeSelect.Open(0);
			Unity.Widget.StepFade.In(fadeTime: 2);
		};

	}
		
	public void OnTapPurchaseButton()
	{
		AppCore.PlaySE(SE.GameSe.TitleButton);

		OpenPurchaseWindow();
	}

	public void OnTapOptionButton()
	{
		AppCore.PlaySE(SE.GameSe.DefaultButton);

		OptionDialog.Open();
	}

	void OpenPurchaseWindow()
	{
		PurchaseManager.SharedInstance.OpenPurchaseWindow((int purchaseItemID) => 
		{
			// Item 0 opens the picker, whose Open rebuilds the mask from PurchaseManager; other
			// items only set their episode bit.
			if(purchaseItemID==0)
				 episodeSelect.Open(0);
			else
				 EpisodeSelect.OpenEpisode(purchaseItemID);
		}, (btnType)=>
		{
				
		}, () =>
		{
		}, () =>
		{
		});
	}
}
