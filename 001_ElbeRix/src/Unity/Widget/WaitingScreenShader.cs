using System;
using UnityEngine;

namespace Unity.Widget
{
	/// <summary>
	/// Waiting screen shown until a condition holds; then it hides, raises OnHideEvent and goes.
	/// </summary>
	public class WaitingScreenShader : MonoBehaviour
	{
		private Func<bool> until;

		public event Action OnHideEvent;

		public static WaitingScreenShader Appear(Func<bool> until)
		{
			var self = new GameObject("WaitingScreenShader").AddComponent<WaitingScreenShader>();
			self.until = until;
			return self;
		}

		// Checked from Update only, so the caller has added its handler by then.
		private void Update()
		{
			if (!until()) return;

			Destroy(gameObject);
			if (OnHideEvent != null) OnHideEvent();
		}
	}
}
