// Stand-in for the Unity engine (not Unity): objects, components and assets, with only the members the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static Object Instantiate(Object original)
		{
			// Only the name and transform values are copied here, not components or children,
			// unlike Unity, which clones the whole object.
			GameObject go = (GameObject)original;
			GameObject copy = new GameObject();
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localRotation = go.transform.localRotation;
			copy.transform.localScale = go.transform.localScale;
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// This stub only removes a GameObject from the scene list, at once, and its behaviours
			// still get Update calls, unlike Unity, which destroys the object at the end of the
			// frame and stops them.
			Engine.scene.Remove(obj as GameObject);
		}
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this(true) { }

		// a prefab is loaded outside the scene
		internal GameObject(bool inScene)
		{
			name = "New Game Object";
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) { Engine.scene.Add(this); }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public Light light { get { return (Light)GetComponent(typeof(Light)); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// TextMesh requires a MeshRenderer, as in Unity
			if (c is TextMesh && GetComponent(typeof(MeshRenderer)) == null) { AddComponent(typeof(MeshRenderer)); }
			// Awake runs here even when the object is inactive, unlike Unity, which waits until
			// the object becomes active.
			if (c is MonoBehaviour) { Engine.awake((MonoBehaviour)c); }
			return c;
		}

		public Component AddComponent(string className)
		{
			return AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + className, true));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		// a name with '/' is a path through the hierarchy, as in Unity
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return Engine.scene.Find(go => go.activeInHierarchy && matches(go.transform, path));
		}

		static bool matches(Transform t, string[] path)
		{
			for (int i = path.Length - 1; 0 <= i; i--) {
				if (i == 0 && path[0] == "") { return t == null; }
				if (t == null || t.gameObject.name != path[i]) { return false; }
				t = t.parent;
			}
			return true;
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.scene.Find(go => go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return (Camera)gameObject.GetComponent(typeof(Camera)); } }
	}

	public class Transform : Component
	{
		// setting the parent keeps the local values
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public TransparencySortMode transparencySortMode;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : (Camera)go.GetComponent(typeof(Camera)); }
		}
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1f;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		// normals are a renderer's business: nothing is drawn here
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		Material own;

		// each renderer has a material of its own
		public Material material
		{
			get { if (own == null) { own = new Material(); } return own; }
			set { own = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
		public Shader shader;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		// plays on awake: while its object is active
		public bool isPlaying { get { return clip != null && gameObject.activeInHierarchy; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
