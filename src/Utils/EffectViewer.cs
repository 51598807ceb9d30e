using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Taldatia.Utils
{
	/// <summary>
	/// Floats a short text and its icon above its parent, then fades and destroys itself
	/// </summary>
	public class EffectViewer : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI text;

		[SerializeField]
		private Image icon;

		public void Init(string text, Color color, Sprite sprite = null, float delay = 0)
		{
			this.text.text = text;
			this.text.color = color;
			icon.sprite = sprite;

			// Hidden until the delay is over, so that effects shown together follow each other
			this.text.alpha = delay > 0 ? 0 : 1;
			icon.gameObject.SetActive(sprite != null && delay <= 0);

			Vector3 start = transform.localPosition;
			LeanTween.value(gameObject, 0f, 1f, 1.5f)
				.setDelay(delay)
				.setOnUpdate((t) =>
				{
					icon.gameObject.SetActive(sprite != null);
					transform.localPosition = start + Vector3.up * t;
					this.text.alpha = 1 - t;
				})
				.setOnComplete(() => Destroy(gameObject));
		}
	}
}
