// Stand-in for the Unity engine (not the engine itself): the player loop. One call to Frame runs one
// frame: Start, one fixed step with physics, Update, coroutines, LateUpdate, OnGUI, then due Destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int suspend;

		/// <summary>Removes every object of the last scene, so a new one can be built.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			Physics.contacts.Clear();
			Time.time = 0;
		}

		public static void Frame()
		{
			foreach (MonoBehaviour m in Live())
				if (!m.started && m.isActiveAndEnabled) { m.started = true; Send(m, "Start", null); }
			// Exactly one FixedUpdate and one physics step run per frame, whatever deltaTime is.
			// Unity runs as many fixed steps as fit into the elapsed time, possibly none.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			Each("OnGUI");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); Kill(d.Key); }
			Time.time += Time.deltaTime;
			Input.EndFrame();
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour m && m.isEnabled) live.Add(m);
			return live;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && m.isActiveAndEnabled) Send(m, message, null);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
			messages[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the most derived method of that name; an exception is printed and the frame goes on.</summary>
		internal static void Send(MonoBehaviour m, string name, object arg)
		{
			MethodInfo mi = Find(m.GetType(), name);
			if (mi == null) return;
			try
			{
				mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		/// <summary>Runs Awake, OnEnable and OnDisable for the scripts whose active state changed.</summary>
		internal static void Refresh(GameObject go)
		{
			if (suspend > 0 || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m)) continue;
				if (active && !m.awoken) { m.awoken = true; Send(m, "Awake", null); }
				bool on = active && m.isEnabled && !m.destroyed;
				if (on && !m.onEnabled) { m.onEnabled = true; Send(m, "OnEnable", null); }
				else if (!on && m.onEnabled) { m.onEnabled = false; Send(m, "OnDisable", null); }
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is Component c && !(obj is Transform))
			{
				// A component destroyed on its own gets OnDisable but no OnDestroy here. Unity
				// also calls OnDestroy on a script that had been active.
				if (c is MonoBehaviour m && m.onEnabled) Send(m, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component comp in go.components.ToArray())
			{
				if (comp is MonoBehaviour m)
				{
					if (m.onEnabled) Send(m, "OnDisable", null);
					if (m.awoken) Send(m, "OnDestroy", null);
				}
				comp.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParentLocal(null);
			objects.Remove(go);
		}

		static bool Ready(Coroutine c)
		{
			if (c.waiting is WaitForSeconds) return Time.time >= c.wakeTime;
			// Frames run faster than the clock here: a frame that waits on a download waits until it is done.
			if (c.waiting is WWW w) return w.WaitUntilDone();
			if (c.waiting is Coroutine inner) return inner.done;
			return true;
		}

		internal static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				c.done = true;
				return;
			}
			c.waiting = c.routine.Current;
			if (c.waiting is WaitForSeconds wait) c.wakeTime = Time.time + wait.seconds;
		}
	}
}
