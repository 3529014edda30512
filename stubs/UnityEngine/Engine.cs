// Stand-in for Unity (UnityEngine): the host's part that Unity's player does and the scripts do
// not. It runs the frame loop (Awake, OnEnable, Start, FixedUpdate every 0.02 s of scaled time with
// the physics step, Update, Invoke, coroutines, LateUpdate, then destroys), sends trigger and
// collision messages from box colliders, and lets the example and the tests build a scene, run
// frames and clear everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double wakeTime;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double now, fixedNow;

		// True while a scene is being built: Awake and OnEnable wait for the first frame, as when Unity loads a scene.
		static bool loading = true;

		/// <summary>Clears the scene, time, input and resources, ready to build a new scene.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); routines.Clear(); invocations.Clear(); pendingDestroys.Clear(); contacts.Clear();
			now = fixedNow = 0;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			Input.Reset();
			Resources.Clear();
			loading = true;
		}

		/// <summary>A prefab: kept out of the scene; Instantiate puts copies in.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { prefab = true };
		}

		/// <summary>Runs the frames that make up the given seconds of unscaled time.</summary>
		public static void Run(float seconds, float frameTime = 1f / 60f)
		{
			for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame(frameTime);
		}

		/// <summary>One frame of Unity's player loop.</summary>
		public static void Frame(float frameTime = 1f / 60f)
		{
			if (loading) {
				loading = false;
				foreach (Component c in components.ToArray())
					if (!c.awoken && c.IsAlive && c.go.activeInHierarchy) Wake(c);
			}
			Input.NextFrame();
			Time.frameCount++;
			float delta = frameTime * Time.timeScale;
			Time.deltaTime = delta;
			RunStarts();
			double target = now + delta;
			// There is no cap on how many fixed steps one frame may run; Unity limits that
			// catch-up by Time.maximumDeltaTime.
			while (fixedNow + Time.fixedDeltaTime <= target + 1e-6) {
				fixedNow += Time.fixedDeltaTime;
				Time.time = (float)fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				StepPhysics();
				Resume(true);
			}
			now = target;
			Time.time = (float)now;
			Time.deltaTime = delta;
			RunStarts();
			Broadcast("Update");
			foreach (Invocation call in invocations.Where(i => i.time <= now + 1e-6).OrderBy(i => i.time).ToList()) {
				invocations.Remove(call);
				if (call.owner.IsAlive && call.owner.go.activeInHierarchy) Call(call.owner, call.method);
			}
			Resume(false);
			Broadcast("LateUpdate");
			while (pendingDestroys.Count > 0) {
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => !c.IsAlive);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void AddObject(GameObject g) { objects.Add(g); }

		internal static void AddComponent(Component c)
		{
			components.Add(c);
			if (!loading && c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!(c is Behaviour b)) return;
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			if (b.enabled && c.IsAlive) Call(c, "OnEnable");
		}

		static void Sleep(Component c)
		{
			if (c is Behaviour b && c.awoken && b.enabled) Call(c, "OnDisable");
			routines.RemoveAll(r => r.owner == c);
		}

		static void Subtree(GameObject g, List<Component> found, bool activeOnly)
		{
			found.AddRange(g.components);
			foreach (Transform child in g.transform.children)
				if (child.go.active || !activeOnly) Subtree(child.go, found, activeOnly);
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			List<Component> found = new List<Component>();
			Subtree(g, found, true);
			foreach (Component c in found)
				if (!nowActive) Sleep(c);
				else if (!loading) Wake(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.awoken && b.go.activeInHierarchy) Call(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		static void RunStarts()
		{
			bool again = true;
			while (again) {
				again = false;
				foreach (Component c in components.ToArray())
					if (c is Behaviour b && !c.started && c.awoken && b.enabled && c.IsAlive && c.go.activeInHierarchy) {
						c.started = again = true;
						Call(c, "Start");
					}
			}
		}

		static void Broadcast(string message)
		{
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && c.started && b.enabled && c.IsAlive && c.go.activeInHierarchy) Call(c, message);
		}

		/// <summary>Calls the named method of any visibility with no argument or the one given; nothing if it has none.</summary>
		internal static void Call(Component target, string name, object argument = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>GameObject.SendMessage: every script on an active object that has the method.</summary>
		internal static void Send(GameObject g, string name, object argument)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour && c.IsAlive) Call(c, name, argument);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Advance(routine);
			// The returned Coroutine is not linked to the routine, so it cannot stop it; in Unity
			// it is the handle for that routine.
			return new Coroutine();
		}

		static void Advance(Routine routine)
		{
			if (!routine.body.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			routine.frame = Time.frameCount;
			// Only WaitForSeconds and WaitForFixedUpdate are told apart here. Any other yielded
			// value, a Coroutine included, resumes on the next frame, whereas Unity waits for a
			// yielded Coroutine to finish.
			routine.wakeTime = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : now;
		}

		static void Resume(bool afterPhysics)
		{
			foreach (Routine routine in routines.ToArray()) {
				if (!routines.Contains(routine)) continue;
				if (!routine.owner.IsAlive || !routine.owner.go.activeInHierarchy) {
					routines.Remove(routine);
					continue;
				}
				bool fixedWait = routine.body.Current is WaitForFixedUpdate;
				if (afterPhysics ? fixedWait : !fixedWait && routine.frame < Time.frameCount && now >= routine.wakeTime - 1e-6) Advance(routine);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invocations.Add(new Invocation { owner = owner, method = method, time = now + delay });
		}

		internal static void Destroy(Object o)
		{
			if (o && !pendingDestroys.Contains(o)) pendingDestroys.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			List<Component> found = new List<Component>();
			GameObject g = o as GameObject;
			if (g != null) Subtree(g, found, false);
			else if (o is Component c) found.Add(c);
			foreach (Component c in found) {
				if (c.go.activeInHierarchy) Sleep(c);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				if (g == null) c.go.components.Remove(c);
			}
			if (g != null) {
				foreach (Component t in found.OfType<Transform>()) t.go.destroyed = true;
				if (g.transform.parent is not null) g.transform.parent.children.Remove(g.transform);
			}
			o.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null) throw new ArgumentException("The Object to instantiate is null.");
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, copies);
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object mapped) ? mapped : value);
					}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!loading && copy.activeInHierarchy) ActiveChanged(copy, true);
			return original is Component ? copies[original] : copy;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> copies)
		{
			// The copy keeps the source's name; Unity adds "(Clone)" to it.
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform) && c.IsAlive)) {
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.go = copy;
				copy.components.Add(added);
				components.Add(added);
				copies[c] = added;
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				GameObject childCopy = Clone(child.go, copies);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		/// <summary>Moves the bodies, then sends trigger and collision messages for overlapping box colliders.</summary>
		static void StepPhysics()
		{
			// Bodies move only by their velocity and gravity, so overlapping bodies pass through
			// each other with no push or bounce. Only world-aligned bounding boxes are compared,
			// unlike Unity's physics solver.
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody body in components.OfType<Rigidbody>().Where(b => b.IsAlive && b.go.activeInHierarchy && !b.isKinematic).ToList()) {
				if (body.useGravity) body.velocity += Physics.gravity * dt;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) body.velocity.x = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) body.velocity.z = 0;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> colliders = ActiveColliders();
			Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if ((!bodyA && !bodyB) || (bodyA && bodyA == bodyB) || !a.bounds.Intersects(b.bounds)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					touching[(a, b)] = trigger;
					// For solid colliders only OnCollisionEnter is sent; Unity also sends
					// OnCollisionStay while they touch and OnCollisionExit when they part.
					if (contacts.ContainsKey((a, b))) {
						if (trigger) Touch(a, b, "OnTriggerStay");
					} else if (trigger) {
						Touch(a, b, "OnTriggerEnter");
					} else {
						Vector3 va = bodyA ? bodyA.velocity : Vector3.zero, vb = bodyB ? bodyB.velocity : Vector3.zero;
						Notify(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
						Notify(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
					}
				}
			foreach (KeyValuePair<(Collider, Collider), bool> pair in contacts)
				if (pair.Value && !touching.ContainsKey(pair.Key) && colliders.Contains(pair.Key.Item1) && colliders.Contains(pair.Key.Item2))
					Touch(pair.Key.Item1, pair.Key.Item2, "OnTriggerExit");
			contacts = touching;
		}

		static List<Collider> ActiveColliders()
		{
			return components.OfType<Collider>().Where(c => c.enabled && c.IsAlive && c.go.activeInHierarchy).ToList();
		}

		static void Touch(Collider a, Collider b, string message)
		{
			Notify(a, message, b);
			Notify(b, message, a);
		}

		/// <summary>The message goes to the collider's object and to its Rigidbody's object.</summary>
		static void Notify(Collider self, string message, object argument)
		{
			Send(self.go, message, argument);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.go != self.go) Send(body.go, message, argument);
		}

		internal static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 line = end - start;
			float length = line.magnitude;
			if (length == 0) return false;
			float nearest = float.PositiveInfinity;
			foreach (Collider c in ActiveColliders())
				if (c.bounds.IntersectRay(start, line / length, out float distance) && distance <= length && distance < nearest) {
					nearest = distance;
					hit = new RaycastHit { point = start + line / length * distance, distance = distance, collider = c };
				}
			return nearest <= length;
		}
	}
}
