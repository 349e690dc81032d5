// Stand-in for Unity's engine components and assets: audio, particles, renderers, materials, textures and
// cameras keep their values and draw or play nothing (there is no renderer or sound device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1, startSpeed = 1, startLifetime = 1, emissionRate = 10, playbackSpeed = 1, duration = 1;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string prop, Vector2 offset) { offsets[prop] = offset; }
		public Vector2 GetTextureOffset(string prop) { Vector2 v; return offsets.TryGetValue(prop, out v) ? v : Vector2.zero; }
		public void SetColor(string prop, Color c) { color = c; }
		public Color GetColor(string prop) { return color; }
		public void SetFloat(string prop, float v) { }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3>();
		public Color startColor, endColor;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { while (points.Count < count) points.Add(Vector3.zero); points.RemoveRange(count, points.Count - count); }
		public void SetPosition(int i, Vector3 p) { while (points.Count <= i) points.Add(Vector3.zero); points[i] = p; }
		public Vector3 GetPosition(int i) { return points[i]; }
		public void SetWidth(float start, float end) { }
	}

	public class TrailRenderer : Renderer { public float time; }

	public class Font : Object { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float orthographicSize = 1, fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic = true;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float Aspect { get { return aspect; } }
		// An orthographic camera looking down +z: screen pixels map linearly onto the view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Aspect;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.TransformPoint(new Vector3(local.x / transform.lossyScale.x, local.y / transform.lossyScale.y, local.z / transform.lossyScale.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
			float h = orthographicSize, w = h * Aspect;
			return new Vector3((l.x / w + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, -nearClipPlane));
			return new Ray(new Vector3(origin.x, origin.y, transform.position.z), transform.forward);
		}
	}

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1; }
}
