/*
 * Title screen controller: OnInit reports done at once, and OnDispStart loads the
 * Title/Screen_Title prefab, creates it as a child and appends this object to the shared
 * ScreenView.
 */
using ElbeRix.Unity;
using System;

public class TitleSController : MCScreenController
{
	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
		didEnd(true);
	}

	public override void OnDispStart()
	{
		InitTitle();
	}

    private void InitTitle()
    {
        var titlePrefab = MCSceneAssets.Load<UnityEngine.GameObject>("Title/Screen_Title");
		this.gameObject.CreateChild(titlePrefab);

        ScreenView.SharedInstance.Append(gameObject);
    }
}
