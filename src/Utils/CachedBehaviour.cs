using UnityEngine;

namespace Taldatia.Utils
{
	/// <summary>
	/// Holds references to singleton classes to avoid FindObjectOfType performance issues
	/// </summary>
	/// <typeparam name="T">A MonoBehaviour subclass</typeparam>
	public abstract class CachedBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static bool Exists => Instance != null;

		public static T Instance
		{
			get
			{
				// Falls back to a scene search until Start registers the instance.
				if (instance != null)
					return instance;
				else
					instance = FindObjectOfType<T>();

				return instance;
			}
		}

		protected virtual void Start()
		{
			// Instance is only set here, so before any Start it relies on FindObjectOfType.
			instance = this as T;
		}
	}
}
