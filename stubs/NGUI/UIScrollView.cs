// Stand-in for NGUI's UIScrollView: holds the drag-start callback; there is no drag input.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
}
