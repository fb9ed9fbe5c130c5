// Stand-in for UnityEngine's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A yielded object with this interface holds its coroutine until KeepWaiting is false (WWW, AsyncOperation).
	internal interface IEngineWait { bool KeepWaiting { get; } }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done, stopped;
		internal object wait;     // what it yielded last
		internal int frame;       // the frame it yielded in
		internal float until;     // for WaitForSeconds
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
		internal bool finished { get { return done || stopped; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		internal bool done;
		internal AsyncOperation(bool done) { this.done = done; }
		bool IEngineWait.KeepWaiting { get { return !done; } }
	}
}
