// Stand-in for Unity (UnityEngine): the built-in components the scripts use - GUI, camera, sphere
// physics with no simulation, navigation agents, the animator's bool-driven states, audio and assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public void SetColor(string property, Color value) { properties[property] = value; }
		public void SetFloat(string property, float value) { properties[property] = value; }
	}

	public class Renderer : Component { public Material material; }

	public class LineRenderer : Renderer
	{
		internal readonly List<Vector3> points = new List<Vector3>();
		public void SetPosition(int index, Vector3 position)
		{
			while (points.Count <= index) points.Add(Vector3.zero);
			points[index] = position;
		}
	}

	public class ParticleEmitter : Component { public bool emit; }

	public class AudioSource : Component
	{
		bool playing;
		internal AudioClip lastOneShot;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUITexture : Component
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Its rectangle on the screen: viewport position plus inset, grown by localScale times the screen.
		internal Rect screenRect
		{
			get
			{
				Vector3 p = transform.position, s = transform.localScale;
				float w = Screen.width, h = Screen.height;
				return new Rect(p.x * w + pixelInset.x - s.x * w / 2, p.y * h + pixelInset.y - s.y * h / 2, pixelInset.width + s.x * w, pixelInset.height + s.y * h);
			}
		}
		public bool HitTest(Vector3 screenPosition) { return gameObject.activeInHierarchy && screenRect.Contains(screenPosition); }
	}

	public class GUIText : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
		public int fontSize;
		public Vector2 pixelOffset;
	}

	// Immediate-mode GUI: the values are kept, nothing is drawn.
	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		internal static Texture lastTexture;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { lastTexture = image; }
	}

	public static class GUIUtility
	{
		internal static float angle;
		internal static Vector2 pivot;
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUIUtility.angle += angle; pivot = pivotPoint; }
	}

	// A pinhole camera with a 60 degree vertical field of view, looking along its forward.
	public class Camera : Component
	{
		static float Focal { get { return Screen.height / 2f / (float)Math.Tan(Math.PI / 6); } }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = transform.rotation.Inverse() * (position - transform.position);
			return new Vector3(Screen.width / 2f + l.x / l.z * Focal, Screen.height / 2f + l.y / l.z * Focal, l.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var d = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal abstract float size { get; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float size { get { return radius; } }
	}

	public struct ContactPoint { public Collider otherCollider; }
	public class Collision { public ContactPoint[] contacts; }

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	// Forces are kept as velocities; nothing integrates them.
	public class Rigidbody : Component
	{
		public bool isKinematic;
		Vector3 velocity, angularVelocity;
		public Vector3 centerOfMass { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += force; }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += torque; }
	}

	public static class Physics
	{
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Clear() { ignored.Clear(); touching.Clear(); }

		static List<Collider> All()
		{
			var all = new List<Collider>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is Collider && ((Collider)c).enabled && !c.destroyed) all.Add((Collider)c);
			return all;
		}

		// The nearest enabled collider that the ray enters within the distance; those holding the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in All())
			{
				Vector3 oc = origin - c.transform.position;
				float r = c.size, b = Vector3.Dot(d, oc), cc = Vector3.Dot(oc, oc) - r * r;
				if (cc <= 0 || b * b - cc < 0) continue;
				float t = -b - (float)Math.Sqrt(b * b - cc);
				if (t < 0 || t > best) continue;
				best = t;
				hitInfo.point = origin + d * t;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return All().Where(c => Vector3.Distance(c.transform.position, position) < radius + c.size).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }

		static bool HasBody(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		// The physics step: agents and animators advance, overlaps send trigger and collision messages (the parts of one
		// root object are one body and do not touch each other), emitters report hits.
		internal static void Step()
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
					{
						if (c is NavMeshAgent) ((NavMeshAgent)c).Move();
						if (c is Animator) ((Animator)c).Advance();
					}
			// Pairs found by sweeping along x: a pair overlaps only where their x extents do.
			List<Collider> all = All().OrderBy(c => c.transform.position.x - c.size).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count && all[j].transform.position.x - all[j].size < all[i].transform.position.x + all[i].size; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.transform.root == b.transform.root || ignored.Contains(Tuple.Create(a, b))) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.size + b.size) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					bool first = !touching.Contains(pair);
					// Trigger pairs get messages here with no Rigidbody at all, whereas Unity
					// sends trigger messages only when one side has a Rigidbody; solid pairs get
					// OnCollisionEnter alone, never Unity's OnCollisionStay or OnCollisionExit.
					if (a.isTrigger || b.isTrigger)
					{
						if (first) Both(a, b, "OnTriggerEnter", x => x);
						Both(a, b, "OnTriggerStay", x => x);
					}
					else if (first && (HasBody(a) || HasBody(b)))
						Both(a, b, "OnCollisionEnter", x => new Collision { contacts = new[] { new ContactPoint { otherCollider = x } } });
				}
			foreach (Tuple<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) Both(pair.Item1, pair.Item2, "OnTriggerExit", x => x);
			touching = now;
			foreach (GameObject g in Engine.objects.ToArray())
			{
				ParticleEmitter e = g.particleEmitter;
				RaycastHit hit;
				if (e != null && e.emit && g.activeInHierarchy && Raycast(g.transform.position, g.transform.TransformDirection(Vector3.forward), out hit, 20))
					Engine.Send(new[] { g }, "OnParticleCollision", hit.collider.gameObject, true, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Both(Collider a, Collider b, string message, Func<Collider, object> about)
		{
			Engine.Send(new[] { a.gameObject }, message, about(b), true, SendMessageOptions.DontRequireReceiver);
			Engine.Send(new[] { b.gameObject }, message, about(a), true, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Moves its transform straight toward the destination at its speed while not halted; a new destination
	// sets it going again, as in Unity 4.
	public class NavMeshAgent : Component
	{
		public float speed = 10;
		/// <summary>
		/// updateRotation is ignored: Move never turns the transform, whereas in Unity the agent
		/// turns to face its motion while updateRotation is true.
		/// </summary>
		public bool updatePosition = true, updateRotation = true;
		bool halted, hasDestination;
		Vector3 target;

		public Vector3 destination { get { return hasDestination ? target : transform.position; } }
		public void SetDestination(Vector3 position) { target = position; hasDestination = true; halted = false; }
		/// <summary>
		/// Stop(false) leaves the agent moving in this stub; in Unity 4 any Stop call ends movement
		/// along the path, and the argument only decides whether position and rotation updates stop
		/// too.
		/// </summary>
		public void Stop(bool stopUpdates) { halted = stopUpdates; }

		internal void Move()
		{
			if (halted || !hasDestination || !updatePosition) return;
			Vector3 to = target - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = to.magnitude <= step ? target : transform.position + to.normalized * step;
		}
	}

	public struct AnimatorStateInfo { public int nameHash; }

	// The controller (set by the host): per layer a default state and rules "while bool P is true play state S
	// for T seconds (T = 0: while P holds), then one frame in transition, then back to the default state".
	public class Animator : Component
	{
		public float speed = 1;
		public bool applyRootMotion;
		List<string[]> layers = new List<string[]>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		List<Layer> states = new List<Layer>();

		class Layer { public int rule = -1; public float timer; public bool transition; }

		public void AddLayer(string defaultState, params string[] rules)
		{
			var layer = new List<string> { defaultState };
			layer.AddRange(rules);
			layers.Add(layer.ToArray());
			states.Add(new Layer());
		}

		internal override Component Clone()
		{
			var a = (Animator)base.Clone();
			a.bools = new Dictionary<string, bool>(bools);
			a.floats = new Dictionary<string, float>(floats);
			a.states = layers.Select(l => new Layer()).ToList();
			return a;
		}

		public static int StringToHash(string name)
		{
			int hash = unchecked((int)2166136261);
			foreach (char c in name) hash = unchecked((hash ^ c) * 16777619);
			return hash;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		internal bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		string[] Rule(int layer, int rule) { return layers[layer][rule + 1].Split('|'); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (layer >= layers.Count) return new AnimatorStateInfo();
			Layer s = states[layer];
			return new AnimatorStateInfo { nameHash = StringToHash(s.rule < 0 ? layers[layer][0] : Rule(layer, s.rule)[1]) };
		}
		public bool IsInTransition(int layer) { return layer < layers.Count && states[layer].transition; }

		internal void Advance()
		{
			if (speed == 0) return;
			for (int l = 0; l < layers.Count; l++)
			{
				Layer s = states[l];
				if (s.transition) { s.transition = false; s.rule = -1; continue; }
				if (s.rule < 0)
				{
					for (int r = 0; r + 1 < layers[l].Length && s.rule < 0; r++)
						if (GetBool(Rule(l, r)[0])) { s.rule = r; s.timer = 0; }
					continue;
				}
				string[] rule = Rule(l, s.rule);
				float seconds = float.Parse(rule[2], System.Globalization.CultureInfo.InvariantCulture);
				s.timer += Time.deltaTime * speed;
				if (!GetBool(rule[0]) || (seconds > 0 && s.timer >= seconds)) s.transition = true;
			}
		}
	}
}
