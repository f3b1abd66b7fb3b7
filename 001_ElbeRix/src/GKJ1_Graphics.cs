using System;
using UnityEngine;

/// <summary>
/// The game's screens: the two DS 2D screens, their registers, the cell and 3D objects on them.
/// </summary>
public partial class GKJ1
{
	public NitroGraphic2D G2;	// 上画面
	public NitroGraphic2D G2S;	// 下画面

	/// <summary>
	/// The font that writes onto the BG layers. No text is written through it, so there is nothing to
	/// clear.
	/// </summary>
	public static class GKJ1font
	{
		public static void Clear()
		{
		}
	}

	/// <summary>
	/// Both screens' display registers back to their reset values; Graphics.OnUpdate hands them on.
	/// </summary>
	public void ResetRegister()
	{
		Graphics.Main = new Graphics.Register();
		Graphics.Sub = new Graphics.Register();
	}

	/// <summary>
	/// Drops the cell objects of both screens and the software sprites of the 3D screen.
	/// </summary>
	public void ClearAllDrawer()
	{
		G2.ClearCellObj();
		G2S.ClearCellObj();
		foreach (var drawer in AppCore.SharedInstance.NitroGraphic3D.CellObjList)
		{
			drawer.Dispose();
		}
	}

	/// <summary>
	/// Takes back a 3D object from Graphics.LoadModel: its model goes.
	/// </summary>
	public void GS_PutObj3d(OBJ3D_WORK wk)
	{
		UnityEngine.Object.Destroy(wk.mesh);
	}

	/// <summary>
	/// Whether two rectangles, each given by its centre and size, overlap.
	/// </summary>
	public static bool SquaHit(uint x1, uint y1, uint w1, uint h1, uint x2, uint y2, uint w2, uint h2)
	{
		return Math.Abs((long)x1 - x2) * 2 < (long)w1 + w2 && Math.Abs((long)y1 - y2) * 2 < (long)h1 + h2;
	}
}
