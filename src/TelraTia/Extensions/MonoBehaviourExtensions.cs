using System.Collections;
using UnityEngine;

namespace TelraTia.Extensions
{
    public static class MonoBehaviourExtensions
	{
		/// <summary>
		/// Starts the routine on the behaviour as a coroutine that can be stopped, and, when
		/// isPausable is set, waits while the game is paused.
		/// </summary>
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour self, IEnumerator routine, bool isPausable = false)
		{
			var coroutine = new StoppableCoroutine(routine, isPausable);
			self.StartCoroutine(coroutine.Run());
			return coroutine;
		}
	}
}
