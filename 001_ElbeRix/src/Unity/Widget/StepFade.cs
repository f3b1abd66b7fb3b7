using ElbeRix.Unity;
using System;
using UnityEngine;

namespace Unity.Widget
{
	/// <summary>
	/// Full-screen colour fade run in steps, one step a frame. Out covers the screen and stays
	/// covered until In or Clear; In uncovers it. It draws nothing, so the colour is not kept.
	/// </summary>
	public class StepFade : MonoBehaviour
	{
		private enum State { None, Out, In }

		private static StepFade instance;

		private State state;
		private int step;
		private int steps;

		/// <summary>
		/// Raised once when the running fade has run its steps, then its handlers are dropped.
		/// </summary>
		public event Action FadeEndEvent;

		//シーン上に存在しない場合作る
		private static StepFade SharedInstance
		{
			get { return MCService.Get(ref instance); }
		}

		/// <summary>
		/// Fading out, or faded out.
		/// </summary>
		public static bool IsOut { get { return SharedInstance.state == State.Out; } }

		/// <summary>
		/// Fading in.
		/// </summary>
		public static bool IsIn { get { return SharedInstance.state == State.In; } }

		public static StepFade Out()
		{
			return Out(Color.black, 2);
		}

		public static StepFade Out(Color color, int fadeTime)
		{
			return SharedInstance.Begin(State.Out, fadeTime);
		}

		public static StepFade In(int fadeTime)
		{
			return SharedInstance.Begin(State.In, fadeTime);
		}

		public static StepFade In(Color color, int fadeTime)
		{
			return In(fadeTime);
		}

		public static void OutInstantly(Color color)
		{
			var self = SharedInstance;
			self.state = State.Out;
			self.step = self.steps = 0;
		}

		public static void Clear()
		{
			var self = SharedInstance;
			self.state = State.None;
			self.step = self.steps = 0;
			self.FadeEndEvent = null;
		}

		private StepFade Begin(State fade, int fadeTime)
		{
			state = fade;
			steps = fadeTime;
			step = 0;
			return this;
		}

		private void Update()
		{
			if (step >= steps) return;

			++step;
			if (step < steps) return;

			// フェード終了。フェードインなら何も掛かっていない状態に戻る
			if (state == State.In) state = State.None;
			var handler = FadeEndEvent;
			FadeEndEvent = null;
			if (handler != null) handler();
		}
	}
}
