// The start: the Unity player's part and no more. It gives the build list, opens the first scene
// (Preboot) with what that scene holds, runs frames and prints the scenes loaded and the dialog
// texts shown. The licence check runs against the licence server stand-in, which refuses it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	const int FrameRate = 60;

	static int Main()
	{
		string folder = Path.Combine(Path.GetTempPath(), "gkj1-player-" + Environment.ProcessId);
		StandIn.Reset(folder);
		StandIn.Scenes(Enum.GetNames(typeof(SceneName)).Where(n => n != "None").ToArray());
		StandIn.SceneLoaded += name => Console.WriteLine("[scene] " + name + " loaded");

		// The first scene in the build list opens with its objects.
		SceneManager.LoadScene(0);
		StandIn.Frame();
		OpenPreboot();

		// Each time the network-failed dialog shows, the user presses back (its OK) a few seconds later, and
		// the check starts again.
		SystemDialog shown = null;
		for (int second = 0; second < 10; second++)
		{
			for (int i = 0; i < FrameRate; i++)
			{
				StandIn.Frame();
				var dialog = UnityEngine.Object.FindObjectOfType<SystemDialog>();
				if (dialog != null && dialog != shown)
				{
					shown = dialog;
					Console.WriteLine("[dialog] " + dialog.GetComponentInChildren<UILabel>().text.Replace("\n", " "));
				}
			}
			if (second % 4 == 3 && shown != null)
			{
				Console.WriteLine("[device] back key (OK)");
				StandIn.Back();
			}
		}
		Console.WriteLine("[scene] active: " + SceneManager.GetActiveScene().name);
		Directory.Delete(folder, true);
		return 0;
	}

	// The Preboot scene: PreBoot, and the dialog holder with the system dialog's view.
	static void OpenPreboot()
	{
		// Prefabs are not in the scene: they sit under an inactive holder, and their copies are active.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		var view = new GameObject("SystemDialog", typeof(UIPanel), typeof(SystemDialog));
		view.transform.SetParent(prefabs.transform);
		var dialog = view.GetComponent<SystemDialog>();
		var ok = new GameObject("ButtonOK", typeof(UIButton));
		ok.transform.SetParent(view.transform);
		ok.GetComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "OnTapButtonOK"));
		var message = new GameObject("Message", typeof(UILabel));
		message.transform.SetParent(view.transform);
		Set(dialog, "buttonOK", ok.GetComponent<UIButton>());
		Set(dialog, "message", message.GetComponent<UILabel>());

		var holder = new GameObject("DialogDataHolder", typeof(DialogDataHolder));
		Set(holder.GetComponent<DialogDataHolder>(), "dialogPrefabs", new[] { view });

		new GameObject("PreBoot", typeof(PreBoot));
	}

	// A serialized field, as the scene file sets it.
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
