// Stand-in for NGUI's UICenterOnChild: centres one of its children in the scroll view above it
// (moving that view through its SpringPanel) and reports it through onCenter. The centre is the
// origin of the scroll view's parent.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	/// <summary>Centres the active child nearest to the centre.</summary>
	public void Recenter()
	{
		Transform view = ScrollView();
		Transform nearest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float d = FromCentre(view, child).sqrMagnitude;
			if (d < best)
			{
				best = d;
				nearest = child;
			}
		}
		if (nearest != null) CenterOn(nearest);
	}

	public void CenterOn(Transform target)
	{
		Transform view = ScrollView();
		SpringPanel spring = view.GetComponent<SpringPanel>();
		if (spring == null) spring = view.gameObject.AddComponent<SpringPanel>();
		spring.target = view.localPosition - FromCentre(view, target);
		spring.enabled = true;
		if (onCenter != null) onCenter(target.gameObject);
	}

	// Where the child sits in the scroll view's parent space.
	static Vector3 FromCentre(Transform view, Transform child)
	{
		return view.parent.InverseTransformPoint(child.position);
	}

	Transform ScrollView()
	{
		Transform t = transform;
		while (t.GetComponent<UIScrollView>() == null) t = t.parent;
		return t;
	}
}
