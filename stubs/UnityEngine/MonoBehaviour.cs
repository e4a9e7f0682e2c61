// Stand-in for the Unity engine: MonoBehaviour. Its lifecycle methods (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy) are found by reflection and called by EngineLoop in Unity's order.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;   // Awake has run
		internal bool live;     // OnEnable has run and OnDisable has not since
		internal bool started;  // Start has run

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

		public void StopAllCoroutines() { Coroutines.Stop(this, null); }
	}
}
