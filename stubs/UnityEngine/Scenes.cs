// Plain stand-in for Unity's scene management, AsyncOperation and Resources, written for this project.
// Scenes are registered by the host as build actions under a name (SceneManager.AddScene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name) { this.name = name; }

		public string name { get; }
	}

	public static class SceneManager
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<string> pendingLoads = new List<string>();
		static readonly List<(string name, AsyncOperation op)> pendingAsync = new List<(string, AsyncOperation)>();
		static Scene active;

		/// <summary>Stand-in: registers (or replaces) a scene; its build runs inside Engine.Build when loaded.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.name == name);
			scenes.Add((name, build));
		}

		public static Scene GetActiveScene() => active;

		static string Registered(string name)
		{
			foreach (var s in scenes)
				if (string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase))
					return s.name;
			throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings (SceneManager.AddScene)");
		}

		/// <summary>Loads at the end of the current frame, or at once outside a frame.</summary>
		public static void LoadScene(string sceneName)
		{
			string name = Registered(sceneName);
			if (Engine.inFrame)
				pendingLoads.Add(name);
			else
				Load(name);
		}

		/// <summary>Progress rises to 0.9 over three frames; the scene then loads at the end of the first frame that allows activation.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			pendingAsync.Add((Registered(sceneName), op));
			return op;
		}

		static void Load(string name)
		{
			Engine.DestroySceneObjects();
			active = new Scene(name);
			Engine.Build(scenes.Find(s => s.name == name).build);
		}

		internal static void EndOfFrame()
		{
			while (pendingLoads.Count > 0)
			{
				string name = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				Load(name);
			}
			foreach (var (name, op) in pendingAsync.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f - 1e-4f && op.allowSceneActivation)
				{
					pendingAsync.RemoveAll(p => p.op == op);
					Load(name);
					op.progress = 1f;
				}
			}
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The file whose path without extension is Resources/&lt;path&gt; under the program's folder, as a Shader
		/// named after it (T is Shader or Object); null when there is no such file.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string key = typeof(T).FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object cached))
				return (T)cached;

			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(dir))
				return null;
			string want = path.Replace('\\', '/').Trim('/');
			foreach (string file in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories))
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					continue;
				string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
				string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				if (!string.Equals(noExt, want, StringComparison.OrdinalIgnoreCase))
					continue;
				if (!typeof(T).IsAssignableFrom(typeof(Shader)))
					return null;
				Object asset = new Shader { name = Path.GetFileNameWithoutExtension(file) };
				loaded[key] = asset;
				return (T)asset;
			}
			return null;
		}
	}
}
