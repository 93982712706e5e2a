// Stand-in for the Unity engine (not Unity): the scene and the frame loop, stepped by the host.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string resourcesFolder = "";
		public static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// an empty scene reading resources from this folder
		public static void reset(string folder)
		{
			resourcesFolder = folder;
			scene.Clear();
			behaviours.Clear();
			started.Clear();
			Resources.cache.Clear();
			Input.held.Clear();
			Input.last.Clear();
			Input.axes.Clear();
			Input.mousePosition = new Vector3();
			PlayerPrefs.reload();
		}

		// Awake runs when a behaviour is added
		internal static void awake(MonoBehaviour b)
		{
			behaviours.Add(b);
			call(b, "Awake");
		}

		// one frame: Start before a behaviour's first Update, then every Update
		public static void step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			MonoBehaviour[] now = behaviours.ToArray();
			foreach (MonoBehaviour b in now) {
				if (b.gameObject.activeInHierarchy && started.Add(b)) { call(b, "Start"); }
			}
			foreach (MonoBehaviour b in now) {
				if (b.gameObject.activeInHierarchy) { call(b, "Update"); }
			}
			Input.last.Clear();
			Input.last.UnionWith(Input.held);
		}

		// an exception is logged and the frame goes on, as in Unity
		static void call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) { return; }
			try {
				m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
	}
}
