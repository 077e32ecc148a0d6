// Stand-in for Unity's scene objects: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the asset types the scripts hold (Sprite, AudioClip, Texture2D, GUISkin).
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

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Host.destroys.Add((obj, Time.time + t));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be copied here. Unity can also clone a component together with
			// its object, which in this stub throws an InvalidCastException.
			return Host.Instantiate((GameObject)original, position, rotation);
		}

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class GUISkin : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class HideInInspector : Attribute { }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		internal bool prefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		// In the scene (not a prefab), active and not destroyed: such an object gets messages.
		internal bool live => !destroyed && !transform.root.gameObject.prefab && activeInHierarchy;

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Host.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (live && c is MonoBehaviour mb) Host.Awake(mb);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Components on inactive children are included here. Unity's GetComponentsInChildren
		/// without includeInactive skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.live && o.tag == tag).ToArray();

		public void SendMessage(string methodName, object value = null) => Host.Send(this, methodName, value);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Transform : Component
	{
		Vector3 world;
		Quaternion turn = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// World position; moving a transform moves its children with it.
		public Vector3 position
		{
			get => world;
			set
			{
				Vector3 delta = value - world;
				world = value;
				foreach (Transform child in children) child.position += delta;
			}
		}

		/// <summary>
		/// Setting the rotation does not turn or move the children here, unlike Unity.
		/// </summary>
		public Quaternion rotation { get => turn; set => turn = value.Normalized(); }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		/// <summary>
		/// Moves along world axes here. Unity's Translate moves along the transform's own axes by
		/// default.
		/// </summary>
		public void Translate(Vector3 v) => position += v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
		internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
		public static void print(object message) => Debug.Log(message);
	}
}
