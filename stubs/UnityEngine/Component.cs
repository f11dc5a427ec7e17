// Stand-in for the engine's components (UnityEngine Component, MonoBehaviour, Transform, colliders, renderer, camera, audio source).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Set by the host as a scene would; the world position, rotation and scale stay as they were.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		// Moves along the object's own (rotated) axes.
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
	}

	public class Renderer : Component
	{
		Material shown;
		/// <summary>
		/// With no material set, this stub makes a new material named after the object, whereas
		/// Unity's getter gives the renderer its own copy of the shared material on first access.
		/// </summary>
		public Material material
		{
			get { return shown ?? (shown = new Material(owner.name)); }
			set { shown = value; }
		}
	}

	/// <summary>
	/// Every camera here is orthographic, with a size of 100 from the start. Unity's cameras start
	/// out perspective with an orthographicSize of 5, and a perspective ScreenToWorldPoint takes z
	/// as the distance from the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 100f;

		// An orthographic camera: the screen maps onto the plane around the camera's position, along its own axes.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = orthographicSize, halfW = orthographicSize * Screen.width / Screen.height;
			float dx = (position.x / Screen.width - 0.5f) * 2 * halfW, dy = (position.y / Screen.height - 0.5f) * 2 * halfH;
			return transform.position + transform.rotation * new Vector3(dx, dy, position.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once a clip is played, since nothing plays the clip to its end,
		/// whereas in Unity it turns false when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}
}
