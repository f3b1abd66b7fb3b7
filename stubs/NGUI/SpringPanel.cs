// Stand-in for NGUI's SpringPanel: eases the scroll view's panel towards a target position.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	const float Strength = 10f;

	void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Strength * Time.deltaTime);
		if ((transform.localPosition - target).sqrMagnitude < 0.0001f) MoveImmediatelyDestPos();
	}

	/// <summary>Puts the panel at the target at once and stops the spring.</summary>
	public void MoveImmediatelyDestPos()
	{
		transform.localPosition = target;
		enabled = false;
	}
}
