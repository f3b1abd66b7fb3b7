// What the scenes and prefabs hold, wired for the tests as Unity's loader would: the common
// builders, the dialog prefabs, the two DS screens and the Boot scene's AppCore.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ElbeRix.Unity.Nitro;
using GKJ1Purchase;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

static class Scene
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	// A fresh device in a new temp folder, the build's scenes listed and the main loop unpaused.
	public static string Fresh()
	{
		string folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
		StandIn.Reset(folder);
		StandIn.Scenes(Enum.GetNames(typeof(SceneName)).Where(n => n != "None").ToArray());
		GKJ1Core.ForceUnPauseNitroMainLoop();
		return folder;
	}

	public static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	public static T Widget<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name, typeof(T)).GetComponent<T>();
	}

	public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		var button = Widget<UIButton>(parent, name);
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static FieldInfo Field(object owner, string field)
	{
		for (var t = owner.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(field);
	}

	// A serialized field, as the scene or prefab sets it.
	public static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }

	public static T Get<T>(object owner, string field) { return (T)Field(owner, field).GetValue(owner); }

	public static void RunUntil(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++) StandIn.Frame();
		Assert.True(done());
	}

	// The button (or control) under the owner that calls this handler.
	public static void Tap(Component owner, string handler)
	{
		owner.GetComponentsInChildren<UIButton>(true).First(b => b.onClick.Any(e => e.methodName == handler)).Press();
	}

	public static SystemDialog Top()
	{
		return (SystemDialog)UnityEngine.Object.FindObjectsOfType<Dialog>().Single(d => d.IsCurrent);
	}

	public static string Message(Component dialog) { return dialog.GetComponentInChildren<UILabel>().text; }

	// A child per widget field of the component (a GameObject field's child starts hidden), and each
	// control calling the handler that "field=Handler" names ("Handler" alone: a button of its own).
	static void Wire(MonoBehaviour owner, params string[] wires)
	{
		for (var t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(SerializeField))
				&& (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component)))))
			{
				var child = Child(owner.gameObject, f.Name);
				child.SetActive(f.FieldType != typeof(GameObject));
				f.SetValue(owner, f.FieldType == typeof(GameObject) ? child : child.AddComponent(f.FieldType));
			}
		foreach (var wire in wires)
		{
			var names = wire.Split('=');
			var widget = names.Length > 1 ? Get<Component>(owner, names[0]) : Widget<UIButton>(owner.gameObject, wire);
			var list = widget is UIButton b ? b.onClick : widget is UIToggle tg ? tg.onChange : ((UISlider)widget).onChange;
			list.Add(new EventDelegate(owner, names.Last()));
		}
	}

	static GameObject Prefab<T>(GameObject shelf, params string[] wires) where T : Dialog
	{
		var go = Child(shelf, typeof(T).Name, typeof(UIPanel), typeof(T));
		Wire(go.GetComponent<T>(), wires);
		return go;
	}

	// The store: one panel per BillingItemName with its price, its purchased mark and its button.
	static GameObject Store(GameObject shelf)
	{
		var store = Prefab<ScreenPurchase>(shelf, "OnTapBackButton", "OnTapRestoreButton");
		var panels = new PurchaseItemPanel[(int)BillingItemName.Max];
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i] = Widget<PurchaseItemPanel>(store, ((BillingItemName)i).ToString());
			Set(panels[i], "itemName", (BillingItemName)i);
			Wire(panels[i], "purchaseButton=OnPressPanel");
		}
		Set(store.GetComponent<ScreenPurchase>(), "purchasePanels", panels);
		return store;
	}

	// The DialogDataHolder with the dialog prefabs by dialog ID; the prefabs wait under an inactive holder.
	public static void Dialogs(GameObject parent)
	{
		var shelf = Child(parent, "Prefabs");
		shelf.SetActive(false);
		var option = Prefab<OptionDialog>(shelf, "bgmVolumeSlider=OnValueChange_BGM", "seVolumeSlider=OnValueChange_SE",
			"viblationToggle=OnValueChange_Viblation", "msgSkipToggle=OnValueChange_MsgSkip", "ctrlTypeToggle=OnValueChange_CtrlType",
			"lowSpecToggle=OnValueChange_LowSpec", "backButton=OnTapButtonBack", "licenseCloseButton=OnTapButtonLicenseClose",
			"OnTapButtonDefault", "OnTapButtonLicenseOpen");
		Get<GameObject>(option.GetComponent<OptionDialog>(), "licenseWindow").AddComponent<UIPanel>();
		Set(Widget<DialogDataHolder>(parent, "DialogDataHolder"), "dialogPrefabs", new[] {
			Prefab<SystemDialog>(shelf, "buttonOK=OnTapButtonOK", "buttonYes=OnTapButtonYes", "buttonNo=OnTapButtonNo"),
			Prefab<SaveDialog>(shelf, "noButton=OnTapButtonNo", "OnTapButtonYes", "OnTapButtonTitle", "OnTapButtonOption"),
			Prefab<LoadDialog>(shelf, "noButton=OnTapButtonNo", "OnTapButtonYes"),
			option,
			Prefab<RetryDialog>(shelf, "OnTapButtonRetry", "OnTapButtonTitle"),
			Store(shelf) });
	}

	static NitroBgDrawer Bg(GameObject parent, string name)
	{
		var bg = Widget<NitroBgDrawer>(parent, name);
		bg.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Nitro/BG"));
		bg.GetComponent<Renderer>().material.mainTexture = new Texture2D(256, 256);
		return bg;
	}

	// A DS 2D screen: its camera, master fade, OBJ root and five BG layers.
	public static NitroGraphic2D Screen2D(NitroGraphic2D.EngineType type, GameObject parent = null)
	{
		var g = Widget<NitroGraphic2D>(parent, "G2" + type);
		g.Type = type;
		g.Camera = Widget<Camera>(g.gameObject, "Camera");
		g.MasterFade = Widget<UITexture>(g.gameObject, "MasterFade");
		g.ObjRoot = Child(g.gameObject, "ObjRoot");
		for (int i = 0; i < 4; i++) g.BG[i] = Bg(g.gameObject, "BG" + i);
		g.BGExtra = Bg(g.gameObject, "BGExtra");
		return g;
	}

	public static NitroGraphic3D Screen3D(GameObject parent = null)
	{
		var g = Widget<NitroGraphic3D>(parent, "G3");
		g.ModelRoot = Child(g.gameObject, "ModelRoot").transform;
		g.PolyRootOrtho = Child(g.gameObject, "PolyRootOrtho").transform;
		g.PerspectivePlate = Widget<MeshRenderer>(g.gameObject, "Plate");
		return g;
	}

	// The Boot scene: AppCore with what its Awake needs (a Tutorial child, SEOnMemory) and the
	// screens and dialogs its prefab holds.
	public static AppCore OpenBoot()
	{
		SceneManager.LoadScene((int)SceneName.Boot);
		StandIn.Frame();
		var go = new GameObject("AppCore");
		Child(go, "Tutorial", typeof(Tutorial));
		Child(go, "SEOnMemory");
		Dialogs(go);
		var g3 = Screen3D(go);
		var app = go.AddComponent<AppCore>();
		app.NitroGraphic2D_A = Screen2D(NitroGraphic2D.EngineType.A, go);
		app.NitroGraphic2D_B = Screen2D(NitroGraphic2D.EngineType.B, go);
		app.NitroGraphic3D = g3;
		return app;
	}

	// The boot run until it has loaded the Logo scene; the products given are marked bought.
	public static AppCore Boot(params int[] owned)
	{
		var app = OpenBoot();
		RunUntil(() => SceneManager.GetActiveScene().name == "Logo");
		Assert.True(AppCore.IsReady);
		foreach (int i in owned) app.OptionalData.GetDataFromId(IAPProduct.IDList[i]).SetFlag(true);
		return app;
	}
}
