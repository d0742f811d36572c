// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, written from what src/ calls. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !(o is null) && !o.destroyed; }

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == (object)b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Deferred to the end of the frame; a GameObject takes its children along.</summary>
		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Clone((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		public bool activeSelf = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>Goes into the scene being built; Engine.Prefab keeps one outside it.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene
		{
			get
			{
				Transform t = transform;
				while (t.parent != null) t = t.parent;
				return !destroyed && !t.gameObject.prefab;
			}
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (!Engine.loading && inScene) Engine.Send(c, "Awake");
			return c;
		}

		/// <summary>Reaches every component of an active object that has a method of that name.</summary>
		public void SendMessage(string methodName, params object[] args)
		{
			if (!activeInHierarchy || !inScene) return;
			foreach (Component c in components.ToList()) Engine.Send(c, methodName, args);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, methodName, null, Time.now + time);
		}

		/// <summary>Cancels every pending Invoke of this behaviour.</summary>
		public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == (object)this && t.method != null); }

		/// <summary>Runs to the first yield at once.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it makes this the new parent's last child; the local values stay.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		/// <summary>Turns position and rotation about the point; a zero axis turns nothing.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			if (axis.magnitude == 0) return;
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
