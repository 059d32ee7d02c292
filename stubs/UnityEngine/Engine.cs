// Stand-in for the Unity engine's player loop: object registry, Awake/OnEnable/Start/Update/
// FixedUpdate/OnDisable/OnDestroy, SendMessage by reflection, coroutines, Instantiate, Destroy
// and scene loading. The host (or a test) calls Engine.Step() once per 0.02 s frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here is exactly this much real time, so Time.unscaledTime grows by 0.02 on
		/// each Step. In Unity the frame length varies, which changes how many fixed steps fall
		/// into one frame.
		/// </summary>
		public const float FrameTime = 0.02f;

		// The host builds a scene by name when Application.LoadLevel asks for it.
		public static Action<string> sceneLoader;
		// Objects made while this is set are assets (prefab templates): outside every scene.
		public static bool buildingAssets;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int suspended;
		static double fixedAccumulator;
		internal static string pendingScene;

		/// <summary>Runs frames: input, Start, the fixed steps owed in scaled time, Update, coroutines, then destroys and scene loads.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		/// <summary>Runs frames for the given seconds of real time (0.02 s a frame).</summary>
		public static void Run(float seconds)
		{
			Step((int)Math.Round(seconds / FrameTime));
		}

		static void Frame()
		{
			Time.frameCount++;
			RunStarts();
			Network.Poll();
			float scaled = FrameTime * Time.timeScale;
			fixedAccumulator += scaled;
			Time.deltaTime = Time.fixedDeltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			Time.time += scaled;
			Time.deltaTime = scaled;
			Time.unscaledTime += FrameTime;
			RunStarts();
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Destroys every object and clears the loop's state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					DestroyNow(go);
				}
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingScene = null;
			fixedAccumulator = 0;
			Time.timeScale = 1f;
			Application.quitRequested = false;
			Input.Release();
			Network.Disconnect();
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) {
				objects.Add(go);
			}
		}

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) {
					yield return go;
				}
			}
		}

		static bool Live(GameObject go)
		{
			return suspended == 0 && go.inScene;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && Live(c.gameObject) && c.gameObject.activeInHierarchy) {
				Awaken(mb);
			}
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) {
				return;
			}
			Call(mb, "Awake");
			mb.awoken = true;
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				Call(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!Live(go)) {
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) {
				if (mb.gameObject.activeInHierarchy != active) {
					continue;
				}
				if (active) {
					if (!mb.awoken) {
						Awaken(mb);
					}
					else if (mb.enabled) {
						Call(mb, "OnEnable");
					}
				}
				else {
					if (mb.awoken && mb.enabled) {
						Call(mb, "OnDisable");
					}
					StopCoroutines(mb, null, null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && Live(b.gameObject) && b.gameObject.activeInHierarchy) {
				Call(mb, b.enabled ? "OnEnable" : "OnDisable");
			}
		}

		static void RunStarts()
		{
			foreach (GameObject go in ActiveObjects()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) {
						mb.started = true;
						Call(mb, "Start");
					}
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (GameObject go in ActiveObjects()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) {
						Call(mb, method);
					}
				}
			}
		}

		/// <summary>Unity-style lookup: private methods too, most-derived class first.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg)
		{
			string key = type.FullName + "|" + name + "|" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "-");
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) {
				return found;
			}
			MethodInfo noArgs = null;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && noArgs == null) {
						noArgs = m;
					}
					else if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) {
						found = m;
						break;
					}
				}
				if (!hasArg && noArgs != null) {
					break;
				}
			}
			found = found ?? noArgs;
			methodCache[key] = found;
			return found;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try {
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// Runs the method if the script has it (an IEnumerator result as a coroutine); false if not.
		internal static bool Call(MonoBehaviour mb, string method, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, hasArg, arg);
			if (m == null) {
				return false;
			}
			// Any IEnumerator result is started as a coroutine, including one from Awake, Update,
			// LateUpdate or FixedUpdate, which Unity refuses to run as coroutines. An IEnumerator
			// Update here starts a new coroutine every frame.
			IEnumerator routine = Invoke(mb, m, arg) as IEnumerator;
			if (routine != null) {
				StartCoroutine(mb, routine, null);
			}
			return true;
		}

		// direction: 0 this object, 1 this and its parents, -1 this and its children.
		internal static void SendMessage(GameObject go, string method, object arg, bool hasArg, int direction, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			List<GameObject> targets = new List<GameObject>();
			if (direction < 0) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
					targets.Add(t.gameObject);
				}
			}
			else {
				for (Transform t = go.transform; t != null; t = direction > 0 ? t.parent : null) {
					targets.Add(t.gameObject);
				}
			}
			bool received = false;
			foreach (GameObject target in targets) {
				foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) {
					received |= Call(mb, method, arg, hasArg);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver on " + go.name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, hasValue, value);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + mb.name);
				return null;
			}
			return StartCoroutine(mb, Invoke(mb, m, value) as IEnumerator, methodName);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) {
				return null;
			}
			if (!mb.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because " + mb.name + " is inactive");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, methodName = methodName, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines) {
				if ((object)co.owner == mb && (methodName == null && routine == null || co.methodName == methodName && methodName != null || co.root == routine && routine != null)) {
					co.done = true;
				}
			}
		}

		static void Advance(Coroutine co)
		{
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				}
				catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done) {
					return;
				}
				if (!moved) {
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object current = top.Current;
				co.yieldFrame = Time.frameCount;
				co.resumeAt = 0;
				co.waitForWWW = current as WWW;
				co.waitForCoroutine = current as Coroutine;
				if (current is IEnumerator) {
					co.stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds) {
					co.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				}
				// The only yielded values told apart are WaitForSeconds, a WWW, a Coroutine and a
				// nested IEnumerator. Any other value waits just until the next frame's coroutine
				// pass after Update, so Unity's end-of-frame and fixed-step waits are not kept
				// apart here.
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) {
					continue;
				}
				if (co.owner.destroyed || co.owner.gameObject.destroyed) {
					co.done = true;
					continue;
				}
				if (co.yieldFrame >= Time.frameCount || Time.time < co.resumeAt
						|| co.waitForWWW != null && !co.waitForWWW.isDone
						|| co.waitForCoroutine != null && !co.waitForCoroutine.done) {
					continue;
				}
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)(Object)original).gameObject : null);
			if (source == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			suspended++;
			GameObject copy;
			try {
				copy = CopyTree(source, null, map, made);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) {
						CopyFields(pair.Key, pair.Value, map);
					}
				}
			}
			finally {
				suspended--;
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (GameObject go in made) {
				if (Live(go) && go.activeInHierarchy) {
					foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
						Awaken(mb);
					}
				}
			}
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name);
			made.Add(copy);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					map[c] = copy.AddComponent(c.GetType());
				}
			}
			if (parent != null) {
				copy.transform.SetParent(parent, false);
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map, made);
			}
			return copy;
		}

		// Unity never leaves a serialized string, list or array null.
		internal static void InitSerialized(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType())) {
				Type type = f.FieldType;
				if (f.GetValue(c) != null) {
					continue;
				}
				if (type == typeof(string)) {
					f.SetValue(c, string.Empty);
				}
				else if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType())) {
					f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
					f.SetValue(c, Activator.CreateInstance(type));
				}
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) {
						yield return f;
					}
				}
			}
		}

		// Copies what Unity serializes: public and [SerializeField] fields; references into the
		// copied tree point at the copies.
		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType())) {
				object value;
				if (CopyValue(f.GetValue(source), f.FieldType, map, out value)) {
					f.SetValue(target, value);
				}
			}
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || type.IsValueType || value is string) {
				return !typeof(Delegate).IsAssignableFrom(type);
			}
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				copy = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			IRemappable remappable = value as IRemappable;
			if (remappable != null) {
				copy = remappable.Remap(x => { Object m; return x != null && map.TryGetValue(x, out m) ? m : x; });
				return true;
			}
			Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && value is IList ? type.GetGenericArguments()[0] : null);
			if (element == null) {
				// A value of any other reference type, such as an instance of a [Serializable]
				// class, is not copied here, so the clone keeps the value from its own field
				// initializer. Unity's Instantiate copies such objects field by field.
				return false;
			}
			IList source = (IList)value;
			IList list = type.IsArray ? (IList)Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < source.Count; i++) {
				object item;
				CopyValue(source[i], element, map, out item);
				if (type.IsArray) {
					list[i] = item;
				}
				else {
					list.Add(item);
				}
			}
			copy = list;
			return true;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null) {
				pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : float.MinValue));
			}
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> entry in pendingDestroy.ToArray()) {
				if (entry.Value <= Time.time) {
					pendingDestroy.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				Retire(c);
			}
			go.destroyed = true;
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			objects.Remove(go);
		}

		static void Retire(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (mb.enabled && mb.gameObject.activeInHierarchy) {
					Call(mb, "OnDisable");
				}
				Call(mb, "OnDestroy");
				StopCoroutines(mb, null, null);
			}
			c.destroyed = true;
		}

		static void LoadScene(string scene)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) {
					DestroyNow(go);
				}
			}
			pendingDestroy.RemoveAll(entry => entry.Key.destroyed);
			int first = objects.Count;
			suspended++;
			try {
				sceneLoader(scene);
				Application.loadedLevelName = scene;
			}
			catch (Exception e) {
				Debug.LogException(e);
			}
			finally {
				suspended--;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) {
				if (!go.destroyed && go.activeInHierarchy) {
					foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
						Awaken(mb);
					}
				}
			}
		}
	}

	// A serialized value that holds object references of its own (NGUI's EventDelegate).
	internal interface IRemappable
	{
		object Remap(Func<Object, Object> map);
	}
}
