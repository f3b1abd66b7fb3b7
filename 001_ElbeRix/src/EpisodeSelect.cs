/*
 * Runs the episode picker: a centred scroll grid of episodes with arrow, purchase, start and back
 * buttons. The static bitmask selectableEpisode holds which episodes may be played.
 * SetSelectableEpisode rebuilds it from PurchaseManager, and OpenEpisode adds the bits of one
 * purchase. Whenever the grid settles on an item, OnCenter shows either the start or the purchase
 * button from that mask. Start stores the episode in Gkj1 and enters the scenario after a fade.
 */
using UnityEngine;
using static GKJ1;


public class EpisodeSelect : MonoBehaviour
{
	/// <summary>
	/// Bit n set means episode n is playable, e.g. 0b00101 allows episodes 0 and 2; being static,
	/// it is shared by every instance.
	/// </summary>
	private static int selectableEpisode = 1;
	/// <summary>
	/// Only episode 0 is selectable without a purchase; SetSelectableEpisode adds the owned ones.
	/// </summary>
	private static int defaultSelectableEpisode = 1;
	public int SelectedEpisodeNum { get; private set; } = 0;
	[SerializeField] UIButton leftButton = default;
	[SerializeField] UIButton rightButton = default;
	[SerializeField] UIButton purchaseButton = default;
	[SerializeField] UIButton startButton = default;
	[SerializeField] UIButton backButton = default;
	[SerializeField] UIScrollView scrollView = default;
	UIGrid grid = default;
	UICenterOnChild centerOnChild = default;
	public bool IsActive{ get{ return gameObject.activeSelf; }}

	public static void OpenEpisode(int purchaseItemID)
	{
		// Item 0 ORs in all five bits and items 1–4 each add one episode bit; an ID outside 0–4
		// raises IndexOutOfRangeException.
		selectableEpisode |= new[] { 
			0b11111,
			0b00010,
			0b00100,
			0b01000,
			0b10000,
		}[purchaseItemID];
	}
	public static void SetSelectableEpisode()
	{
		// Resetting to the default first means a purchase that is no longer reported is dropped,
		// not kept from earlier calls.
		selectableEpisode = defaultSelectableEpisode;

		int[] purchasedItemScenarioEpisodes = { 
			0b11111, //All
			0b00010,
			0b00100,
			0b01000,
			0b10000,
		};

		for (int i = 0; i < purchasedItemScenarioEpisodes.Length; i++)
		{
			// The loop index is the purchase item ID, matching the table order used by
			// OpenEpisode.
			if (PurchaseManager.IsPurchased(i))
			{
				selectableEpisode |= purchasedItemScenarioEpisodes[i];
			}
		}
	}
	public static bool IsSelectableEpisode(int epsodeNum)
	{
		// For episode 3 this tests 1 << 3 = 0b01000.
		return (selectableEpisode & (1 << epsodeNum)) != 0;
	}

	void Awake()
	{
		// The null checks make the wiring run only once if Awake repeats.
		if (grid == null) grid = scrollView.GetComponentInChildren<UIGrid>(true);
		
		if (centerOnChild == null)
		{
			centerOnChild = scrollView.GetComponentInChildren<UICenterOnChild>(true);
			centerOnChild.onCenter = OnCenter;
		}
		if (scrollView.onDragStarted == null)
		{
			// Dragging hides the arrows and action buttons; OnCenter shows them again when the
			// grid settles.
			scrollView.onDragStarted = () =>
			{
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);
				purchaseButton.gameObject.SetActive(false);
				startButton.gameObject.SetActive(false);
			};
		}
	}

	public void Open(int episodeNum)
	{
		gameObject.SetActive(true);

		centerOnChild.Recenter();
		centerOnChild.CenterOn(grid.GetChild(episodeNum));
		// Jumping the spring straight to its target shows the requested episode without a scroll
		// animation.
		scrollView.GetComponentInChildren<SpringPanel>().MoveImmediatelyDestPos();
	 
		SetSelectableEpisode();
	}

	public void OnTapBackButton()
	{
		AppCore.PlaySE(SE.GameSe.BackButton);
		Unity.Widget.StepFade.Out().FadeEndEvent += () =>
		{
			gameObject.SetActive(false);
			Unity.Widget.StepFade.In(fadeTime: 2);
		};
	}

	public void OnTapPrevButton()
	{
		AppCore.PlaySE(SE.GameSe.EpisodeSelect);
		// This stays in range only because the left arrow is hidden at index 0; the right arrow is
		// hidden at 4 for the next button.
		centerOnChild.CenterOn(grid.GetChild(SelectedEpisodeNum-1));
	}

	public void OnTapNextButton()
	{
		AppCore.PlaySE(SE.GameSe.EpisodeSelect);
		centerOnChild.CenterOn(grid.GetChild(SelectedEpisodeNum+1));
	}
		
	public void OnTapPurchaseButton()
	{
		AppCore.PlaySE(SE.GameSe.DefaultButton);

		PurchaseManager.SharedInstance.OpenPurchaseWindow((int purchaseItemID) => 
		{
			// On success the purchased item's bits are added and the buttons are refreshed;
			// closing the window also refreshes them.
			OpenEpisode(purchaseItemID);
			UpdatePurchaseButtonStatus();

		}, (btnType)=>
		{
			UpdatePurchaseButtonStatus();
		}, () =>
		{
		}, () =>
		{
		});
	}

	public void OnTapStartButton()
	{
		AppCore.PlaySE(SE.GameSe.DefaultButton);

		AppCore.SharedInstance.Gkj1.SetScenarioNum((byte)SelectedEpisodeNum);
		// The encounter counter is reset so the chosen scenario starts from encounter 0.
		AppCore.SharedInstance.Gkj1.SetEncountNum(0);

		Unity.Widget.StepFade.Out().FadeEndEvent += () =>
		{
			AppCore.SharedInstance.Gkj1.GotoScenario();
		};
	}

	void OnCenter(GameObject obj)
	{
		SelectedEpisodeNum = grid.GetIndex(obj.transform);
		leftButton.gameObject.SetActive(SelectedEpisodeNum > 0);
		// Arrow visibility assumes grid indices 0–4.
		rightButton.gameObject.SetActive(SelectedEpisodeNum < 4);

		UpdatePurchaseButtonStatus();
	}

	void UpdatePurchaseButtonStatus()
	{
		bool didPurchaseEpisode = IsSelectableEpisode(SelectedEpisodeNum);
		// Exactly one of purchase and start is visible for the centred episode.
		purchaseButton.gameObject.SetActive(!didPurchaseEpisode);
		startButton.gameObject.SetActive(didPurchaseEpisode);
	}

	void Update()
	{
		//バックボタンを押したとき
		if (Unity.Widget.StepFade.IsOut || Unity.Widget.StepFade.IsIn)
			return;

		if (AndroidBackKey.IsPushed)
		{
            if (backButton != null)
            {
                // The Android back key reuses the back button's own press handling.
                backButton.Press();
            }

			return;
		}
	}
}
