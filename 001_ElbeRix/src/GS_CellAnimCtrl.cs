using ElbeRix.Unity.Nitro;

/// <summary>
/// セルアニメコントローラ: the cell drawer that animates an OBJ_WORK, if it has one.
/// </summary>
public class GS_CellAnimCtrl
{
	public NitroCellDrawer animCtrl;

	public void Clear()
	{
		animCtrl = null;
	}

	/// <summary>
	/// Copies the reference, so both works drive the same drawer.
	/// </summary>
	public void CopyTo(GS_CellAnimCtrl dst)
	{
		dst.animCtrl = animCtrl;
	}
}
