using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Scene;

// The small device-facing parts.
public class DeviceTests
{
	[Fact]
	public void Vibration_OnlyWhenTheSettingIsOn()
	{
		Fresh();
		// The new SaveData starts with vibration off; StandIn counts each real vibration.
		new SaveData(ClientDefine.SaveDataDirPath);
		GKJ1_Vibration.DoVibrate();
		Assert.Equal(0, StandIn.Vibrations);
		SaveData.System.EnabledViblation = true;
		GKJ1_Vibration.DoVibrate();
		Assert.Equal(1, StandIn.Vibrations);
	}

	[Fact]
	public void AssetBundle_PathToBundle_TextureFromStreamingAssets_KeptOnceOpened()
	{
		Fresh();
		// Swaps in an empty LRU cache of size 3, so no bundle opened by another test is found
		// here.
		typeof(GSB4AssetBundleManager).GetField("m_chache", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, new ElbeRix.Unity.MCLRUCache<GSB4AssetBundleManager.AssetBundleName, AssetBundle>(3));
		// The bundle is chosen from the path alone; "chara/face" uses no bundle at all.
		Assert.True(GSB4AssetBundleManager.CheckUseAssetBundle("chara/nonenone/face"));
		Assert.False(GSB4AssetBundleManager.CheckUseAssetBundle("chara/face"));
		Assert.Equal(GSB4AssetBundleManager.AssetBundleName.none, GSB4AssetBundleManager.SearchAssetBundle("chara/nonenone/face"));

		var none = GSB4AssetBundleManager.AssetBundleName.none;
		Assert.Null(GSB4AssetBundleManager.LoadTexture(none, "ui/icon"));
		string bundle = Path.Combine(Application.streamingAssetsPath, "Assets", "none");
		Directory.CreateDirectory(Path.GetDirectoryName(bundle));
		// A one-byte file at streamingAssets/Assets/none is enough for the bundle to open. The
		// texture is named after the last path part plus .png.
		File.WriteAllBytes(bundle, new byte[] { 1 });
		Assert.Equal("icon.png", GSB4AssetBundleManager.LoadTexture(none, "ui/icon").name);
		// With the file gone, another texture still loads, because the opened bundle stays in the
		// cache.
		File.Delete(bundle);
		Assert.NotNull(GSB4AssetBundleManager.LoadTexture(none, "ui/other"));
	}

	[Fact]
	public void Lifecycle_EventsFollowTheApplication()
	{
		Fresh();
		string seen = "";
		Action suspend = () => seen += "S", resume = () => seen += "R", focus = () => seen += "F",
			blur = () => seen += "B", quit = () => seen += "Q", update = () => seen += "u";
		LifecycleEvent.OnSuspend += suspend;
		LifecycleEvent.OnResume += resume;
		LifecycleEvent.OnFocus += focus;
		LifecycleEvent.OnBlur += blur;
		LifecycleEvent.OnQuit += quit;
		LifecycleEvent.OnUpdate += update;
		try
		{
			new GameObject("Lifecycle").AddComponent<LifecycleEvent>();
			LifecycleEvent.OnUpdateOnce += () => seen += "1";
			StandIn.Frame(2);
			StandIn.Pause(true);
			StandIn.Pause(false);
			StandIn.Focus(false);
			StandIn.Focus(true);
			StandIn.Quit();
			Assert.Equal("u1uSRBFQ", seen);
		}
		finally
		{
			// The events are static and outlive the test, so removing the handlers in finally
			// keeps later tests from hearing them even if an assert fails.
			LifecycleEvent.OnSuspend -= suspend;
			LifecycleEvent.OnResume -= resume;
			LifecycleEvent.OnFocus -= focus;
			LifecycleEvent.OnBlur -= blur;
			LifecycleEvent.OnQuit -= quit;
			LifecycleEvent.OnUpdate -= update;
		}
	}

	[Fact]
	public void AnimationEvent_CallsTheDelegate()
	{
		Fresh();
		var listener = new GameObject("Anim").AddComponent<AnimationEventListener>();
		listener.gameObject.SendMessage("ExecuteEvent", null);   // no subscriber: nothing happens
		int calls = 0;
		// One handler and one message give exactly one call.
		listener.Delegate += () => calls++;
		listener.gameObject.SendMessage("ExecuteEvent", null);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void SortingLayer_NameAndOrderOnEveryRenderer()
	{
		Fresh();
		var go = new GameObject("Sprite");
		go.SetActive(false);
		go.AddComponent<MeshRenderer>();
		var layer = go.AddComponent<SortingLayer>();
		// Unity's loader sets the serialized fields before Awake.
		typeof(SortingLayer).GetField("layerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layer, "Front");
		typeof(SortingLayer).GetField("orderInLayer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layer, 3);
		go.SetActive(true);
		foreach (var r in go.GetComponents<Renderer>())
			Assert.Equal(("Front", 3), (r.sortingLayerName, r.sortingOrder));

		// The second renderer is added after Awake. Setting the properties again reaches every
		// renderer, including the new one.
		go.AddComponent<MeshRenderer>();
		layer.OrderInLayer = -2;
		layer.LayerName = "Back";
		Assert.Equal(2, go.GetComponents<Renderer>().Length);
		foreach (var r in go.GetComponents<Renderer>())
			Assert.Equal(("Back", -2), (r.sortingLayerName, r.sortingOrder));
	}

	[Fact]
	public void Storage_FreeBytesOfTheCacheDisk_CappedAt2To30()
	{
		Fresh();
		// Free space is rounded down to whole 4096-byte blocks and capped at 2^30 bytes, which
		// keeps it within an int.
		long free = new DriveInfo(Application.temporaryCachePath).AvailableFreeSpace / 4096 * 4096;
		Assert.Equal((int)Math.Min(free, 1L << 30), NativeUtility.GetStorageAvailable());
		Assert.True(ReachabilityBinding.IsReachable());
	}
}
