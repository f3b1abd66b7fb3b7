// Stand-in for the Unity engine's coroutines, yield instructions and Invoke timers (not rebuilt),
// stepped once a frame by StandIn.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's WaitForSeconds, this is not a YieldInstruction; the scheduler reads its
	/// seconds directly.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	// Runs as a nested routine that yields each frame while the predicate holds.
	public sealed class WaitWhile : IEnumerator
	{
		readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public object Current { get { return null; } }
		public bool MoveNext() { return m_predicate(); }
		public void Reset() { }
	}

	public partial class AsyncOperation
	{
		bool m_done;
		public bool isDone { get { return m_done; } }

		internal void Finish() { m_done = true; }
	}

	/// <summary>
	/// Unlike Unity's Coroutine, this is not a YieldInstruction; the scheduler checks it by type.
	/// </summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_waitFor;
		internal int m_resumeFrame;
		internal double m_resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		bool Ready()
		{
			if (m_waitFor is Coroutine) return ((Coroutine)m_waitFor).m_done;
			if (m_waitFor is AsyncOperation) return ((AsyncOperation)m_waitFor).isDone;
			return Time.s_frameCount >= m_resumeFrame && Time.s_time + 1e-6 >= m_resumeTime;
		}

		internal void Step()
		{
			if (!m_done && Ready()) Advance();
		}

		// Runs the routine until its next wait; nested routines run in place.
		internal void Advance()
		{
			m_waitFor = null;
			m_resumeTime = 0;
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Scheduler.Finish(this);
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) { Scheduler.Finish(this); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine || y is AsyncOperation)
				{
					m_waitFor = y;
					if (Ready()) continue;
					return;
				}
				if (y is WaitForSeconds) m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_seconds;
				m_resumeFrame = Time.s_frameCount + 1;
				return;
			}
		}
	}

	internal static class Scheduler
	{
		class Timer
		{
			public MonoBehaviour Owner;
			public string Method;
			public double At;
		}

		static List<Coroutine> s_routines = new List<Coroutine>();
		static List<Timer> s_timers = new List<Timer>();

		internal static void Reset()
		{
			s_routines = new List<Coroutine>();
			s_timers = new List<Timer>();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			s_routines.Add(co);
			co.Advance();
			return co;
		}

		internal static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_routines.Remove(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_routines.Where(c => c.m_owner == owner).ToList()) Finish(co);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_timers.Add(new Timer { Owner = owner, Method = method, At = Time.s_time + time });
		}

		// A destroyed script's timers go with it.
		internal static void CancelInvoke(MonoBehaviour owner)
		{
			s_timers.RemoveAll(t => t.Owner == owner);
		}

		// One frame: due Invoke timers, then every routine whose wait is over.
		internal static void Step()
		{
			foreach (Timer t in s_timers.ToList())
			{
				if (!s_timers.Contains(t) || Time.s_time + 1e-6 < t.At) continue;
				s_timers.Remove(t);
				if (!t.Owner.m_destroyed) World.Invoke(t.Owner, t.Method, null, false);
			}
			foreach (Coroutine co in s_routines.ToList())
			{
				if (co.m_done || co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) continue;
				co.Step();
			}
		}
	}
}
