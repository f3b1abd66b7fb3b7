/*
 * Screen controller that reports init success at once and, on display start, loads the option
 * screen prefab and adds it as a child.
 */
using UnityEngine;
using System;
using ElbeRix.Unity;

public class OptionSController : MCScreenController
{
	public override void Dispose ()
	{
		base.Dispose ();
	}

	public override void OnInit (Action<bool> didEnd)
	{
		didEnd (true);
	}
	
	public override void OnDispStart ()
	{
		InitOption();
	}
	
	private void InitOption()
    {
		var option = MCSceneAssets.Load<GameObject>("Option/Screen_Option");
		gameObject.CreateChild(option);
	}
}
