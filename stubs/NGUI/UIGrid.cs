// Stand-in for NGUI's UIGrid: its cells are its child transforms, in child order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public Transform GetChild(int index)
	{
		return transform.GetChild(index);
	}

	/// <summary>Index of the cell among the children, or -1.</summary>
	public int GetIndex(Transform cell)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == cell) return i;
		}
		return -1;
	}
}
