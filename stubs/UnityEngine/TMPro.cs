// Plain stand-in for TextMesh Pro's text components, written for this project. Text is stored, not drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		public string text { get; set; } = "";

		/// <summary>The colour's alpha.</summary>
		public float alpha
		{
			get => color.a;
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}
	}

	/// <summary>Text on a UI canvas.</summary>
	public class TextMeshProUGUI : TMP_Text { }
}
