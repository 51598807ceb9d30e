using UnityEngine;

namespace Taldatia.Utils
{
	/// <summary>
	/// Holds references at build time espare constants that can be accessed in the editor
	/// </summary>
	public class Consts : ScriptableObject
	{
		public readonly static Color COLOR_RED = new Color(0.75f, 0f, 0f);
		public readonly static Color COLOR_DARK_RED = new Color(0.25f, 0f, 0f);
		public readonly static Color COLOR_BEIGE = new Color(0.8f, 0.67f, 0.67f);
		public readonly static Color COLOR_LIGHT_GREY = new Color(0.75f, 0.75f, 0.75f);
		public readonly static Color COLOR_GREEN = new Color(0f, 0.75f, 0f);
		public readonly static Color COLOR_YELLOW = new Color(0.75f, 0.75f, 0f);
		/// <summary>
		/// White times 0 zeroes every channel, including alpha.
		/// </summary>
		public readonly static Color COLOR_TRANSPARENT = Color.white * 0f;

		private const float attenuation = 0.75f;

		public const string PATH_CHARACTER = "Art/Character/";

		// layerMasks are defined in project parameters
		public const int LAYER_DEFAULT = 0;
		public const int LAYER_INTERACTABLE_OBJECTS = 9;
		public const int LAYER_CHARACTER = 10;
		public const int LAYER_AI_HOVER = 11;
	}
}
