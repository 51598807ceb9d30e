// Plain stand-in for Unity's rendering types (Camera, sprites, textures, shaders, GL), written for this project.
// Nothing is drawn: these hold the state that scripts and the host read.

namespace UnityEngine
{
	/// <summary>An orthographic camera looking down the z axis from its transform's position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first live, active and enabled camera.</summary>
		public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled);

		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		/// <summary>Screen pixels (origin bottom left) to world; the screen centre is the camera's x, y.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
				cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - cam.x) / UnitsPerPixel,
				Screen.height / 2f + (position.y - cam.y) / UnitsPerPixel, position.z - cam.z);
		}
	}

	public class Grid : Behaviour
	{
		public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	/// <summary>Stand-in: made by the host with <c>new Sprite(name)</c>.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		/// <summary>Activates the material for GL drawing: without a shader nothing could be drawn.</summary>
		public bool SetPass(int pass)
		{
			if (shader == null)
				throw new System.InvalidOperationException("Material.SetPass: the material has no shader (was Resources.Load given a missing path?)");
			return true;
		}
	}

	/// <summary>Immediate-mode drawing: keeps the colour of the last quad drawn, so the host can read a fade.</summary>
	public static class GL
	{
		public const int QUADS = 7;

		static int mode = -1, vertices;
		static Color current = UnityEngine.Color.white;

		/// <summary>Stand-in: the colour of the last complete quad drawn, and the frame it was drawn in.</summary>
		public static Color? LastQuadColor { get; set; }
		public static int LastQuadFrame { get; set; }

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }

		public static void Begin(int mode)
		{
			GL.mode = mode;
			vertices = 0;
		}

		public static void Color(Color c) => current = c;

		public static void Vertex3(float x, float y, float z)
		{
			vertices++;
			if (mode == QUADS && vertices % 4 == 0)
			{
				LastQuadColor = current;
				LastQuadFrame = Time.frameCount;
			}
		}

		public static void End() => mode = -1;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour { }
}
