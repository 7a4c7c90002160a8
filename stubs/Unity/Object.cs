// Stand-in for Unity's engine objects (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): a destroyed object converts to false, equals null and throws when
// its engine members are read, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public partial class Object
	{
		static int nextInstanceId = 1;
		readonly int instanceId = nextInstanceId++;
		string objectName;
		public bool destroyed;

		public virtual string name
		{
			get { ThrowIfDestroyed(); return objectName ?? ""; }
			set { ThrowIfDestroyed(); objectName = value; }
		}

		public int GetInstanceID() => instanceId;

		public void ThrowIfDestroyed()
		{
			if (destroyed)
				throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it.");
		}

		/// <summary>
		/// This destroys the object at once, unlike Unity, which defers Destroy to the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject gameObject)
			{
				foreach (var child in gameObject.transform.children.ToArray())
					Destroy(child.owner);
				// The transform goes last, so the others' OnDestroy can still reach it.
				for (int i = gameObject.components.Count - 1; i >= 0; i--)
					Destroy(gameObject.components[i]);
			}
			else if (obj is Component component)
			{
				component.InvokeMessage("OnDestroy");
				component.owner.components.Remove(component);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// This copies only component types, not field values or child objects, unlike Unity, which
		/// clones the whole hierarchy. Anything but a GameObject throws here, where Unity clones
		/// it.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject prefab)
			{
				var copy = new GameObject(prefab.name);
				foreach (var component in prefab.components)
					if (!(component is Transform))
						copy.AddComponent(component.GetType());
				return copy as T;
			}
			throw new NotSupportedException($"Instantiate of {original?.GetType().Name}");
		}

		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which applies it to the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = Instantiate(original);
			if (copy is GameObject gameObject) gameObject.transform.position = position;
			return copy;
		}

		public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

		// A destroyed object equals a null reference; two objects are equal only when they are one.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return !b;
			if (b is null) return !a;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object obj ? this == obj : other is null && !this;

		public override int GetHashCode() => instanceId;

	}

	public partial class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public Scene sceneValue = new Scene { valid = true };

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { ThrowIfDestroyed(); return (Transform)components[0]; } }
		public Scene scene { get { ThrowIfDestroyed(); return sceneValue; } }

		public bool activeInHierarchy
		{
			get
			{
				ThrowIfDestroyed();
				return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// This only sets the flag. Unlike Unity, activating an object runs no pending Awake or
		/// OnEnable.
		/// </summary>
		public void SetActive(bool value) { ThrowIfDestroyed(); activeSelf = value; }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			ThrowIfDestroyed();
			var component = (Component)Activator.CreateInstance(type);
			component.owner = this;
			components.Add(component);
			// Unity runs Awake when the component is added to an active object.
			if (activeInHierarchy) component.InvokeMessage("Awake");
			return component;
		}

		public Component GetComponent(Type type)
		{
			ThrowIfDestroyed();
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			ThrowIfDestroyed();
			return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}
	}

	public partial class Component : Object
	{
		public GameObject owner;

		public GameObject gameObject { get { ThrowIfDestroyed(); return owner; } }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();

		public void InvokeMessage(string message)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	public partial class Transform : Component
	{
		Transform parentTransform;
		Vector3 worldPosition;
		public Quaternion rotation = Quaternion.identity;
		public readonly List<Transform> children = new List<Transform>();

		public Vector3 position { get { ThrowIfDestroyed(); return worldPosition; } set { ThrowIfDestroyed(); worldPosition = value; } }

		public Transform parent
		{
			get { ThrowIfDestroyed(); return parentTransform; }
			set
			{
				ThrowIfDestroyed();
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// This matches only direct children by exact name; Unity's Find also takes slash-separated
		/// paths.
		/// </summary>
		public Transform Find(string childName)
		{
			ThrowIfDestroyed();
			return children.Find(c => c.gameObject.name == childName);
		}
	}

	public partial class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled { get { ThrowIfDestroyed(); return isEnabled; } set { ThrowIfDestroyed(); isEnabled = value; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public bool valid;
		public bool IsValid() => valid;
	}
}
