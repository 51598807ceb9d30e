using Taldatia.Agents;
using Taldatia.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Taldatia.Utils
{
	/// <summary>
	/// Collection of static methods that produce different types of animations
	/// </summary>
	internal class Animations
	{
		/// <summary>
		///  Called by <c>Damageable.cs</c> when player receives damage
		///  Requires a <c>DamageViewer</c> prefab
		/// </summary>
		/// <param name="canvas">Parent element of the animation</param>
		/// <param name="amplitude">Amplitude of the animation such that 1 = one block</param>
		/// <param name="critical">A critical hit makes the animation more pronounced and more red</param>
		/// <param name="duration">Duration of the animation in seconds</param>
		public static void AnimateDamageText(GameObject canvas, float amplitude, bool critical, float duration = 0.75f)
		{
			// A critical hit scales the amplitude by 1.25 (2 becomes 2.5), and the boosted value
			// also drives the colour ramp below.
			if (critical)
				amplitude *= 1.25f;

			TextMeshProUGUI text = canvas.GetComponentInChildren<TextMeshProUGUI>();

			//initializing animation
			text.transform.localScale = Vector3.one * (amplitude / 2f);
			// Critical text is white up to amplitude 1.75 and fully doubled dark red from 2.25.
			// Normal text is red up to 2 and dark red from 2.5. For example, a normal amplitude of
			// 2.25 gives a blend factor of 0.5.
			text.color = critical ? Color.Lerp(Color.white, Consts.COLOR_DARK_RED * 2, Mathf.Clamp01(amplitude * 2f - 3.5f)) : Color.Lerp(Consts.COLOR_RED, Consts.COLOR_DARK_RED, Mathf.Clamp01(amplitude * 2f - 4f));

			// The text grows from half size to full amplitude over the whole duration, while the
			// alpha fade covers only the second half.
			LeanTween.scale(text.transform as RectTransform, Vector3.one * amplitude, duration).setEaseOutCubic();

			if (critical)
			{
				// Each shake leg lasts duration/12 (0.0625 s at the default 0.75 s), with vertical
				// and horizontal shakes started together, each moving its own axis.
				LeanTween.moveY(canvas, canvas.transform.position.y + 0.1f, duration / 2f / 6f).setLoopPingPong(6).setEase(LeanTweenType.easeShake);
				LeanTween.moveX(canvas, canvas.transform.position.x - 0.1f, duration / 2f / 6f).setLoopPingPong(6);
			}

			// The fade starts halfway and ends with the scale tween. The canvas is then destroyed,
			// so callers must not keep using it.
			LeanTween.value(canvas, 1f, 0f, duration / 2f)
				.setDelay(duration / 2f)
				.setOnUpdate((t) => text.alpha = t)
				.setOnComplete(() => Object.Destroy(canvas));
		}

		/// <summary>
		///  Called by <c>Character.cs</c> when they take weapon WeaponDodge damages
		///  Requires a <c>DamageViewer</c> prefab
		/// </summary>
		/// <param name="canvas">Parent element of the animation</param>
		/// <param name="amplitude">Amplitude of the animation such that 1 = one block</param>
		/// <param name="duration">Duration of the animation in seconds</param>
		public static void AnimateDodgeText(GameObject canvas, float amplitude = 1.25f, float duration = 0.75f)
		{
			TextMeshProUGUI text = canvas.GetComponentInChildren<TextMeshProUGUI>();

			//initializing animation
			text.transform.localScale = Vector3.one * (amplitude / 2f);

			// Grey goes to white in a quarter of the duration and back in the next quarter,
			// finishing before the alpha fade starts.
			LeanTween.value(canvas, 0f, 1f, duration / 4f)
				.setLoopPingPong(1)
				.setEaseInOutSine()
				.setOnUpdate((t) => text.color = Color.Lerp(Consts.COLOR_LIGHT_GREY, Color.white, t));

			LeanTween.scale(text.transform as RectTransform, Vector3.one * amplitude, duration)
				.setEase(LeanTweenType.easeOutCubic);

			LeanTween.value(canvas, 1f, 0f, duration / 2f)
				.setDelay(duration / 2f)
				.setOnUpdate((t) => text.alpha = t)
				.setOnComplete(() => Object.Destroy(canvas));
		}

		/// <summary>
		/// Animates body of given object (sprite renderer and rigidbody are mandatory)
		/// Is called by Character.cs when a character is taking weapon damage
		/// </summary>
		/// <param name="body">GameObject of the body to animate</param>
		/// <param name="shotDirection">Axis that the animation must follow</param>
		/// <param name="amplitude">Amplitude of the animation such that 1 = one block</param>
		/// <param name="critical">A critical hit makes the animation more pronounced and more red</param>
		public static void AnimateDamageBody(GameObject body, Vector3 shotDirection, float amplitude, bool critical)
		{
			// The original colour is captured before tinting so it can be restored when the shake
			// ends.
			SpriteRenderer sp = body.GetComponentInChildren<SpriteRenderer>();
			Color c = sp.color;

			sp.color = critical ? Consts.COLOR_DARK_RED : Consts.COLOR_RED;

			LeanTween.scale(body, Vector3.one * 1.05f, 0.1f)
				.setEase(LeanTweenType.easeShake)
				.setLoopPingPong(1)
				.setOnComplete(() => sp.color = c);

			// The knockback is 0.1 × amplitude along shotDirection, so amplitude 2 with a unit
			// direction moves 0.2 units.
			LeanTween.move(body, body.transform.position + shotDirection * amplitude * 0.1f, 0.17f);
		}

		/// <summary>
		/// Animates body of given object (sprite renderer and rigidbody are mandatory)
		/// Is called by Character.cs when a character is taking weapon WeaponDodge damages
		/// </summary>
		/// <param name="body">GameObject of the body to animate</param>
		/// <param name="shotDirection">Axis that the animation must follow</param>
		/// <param name="amplitude">Amplitude of the animation such that 1 = one block</param>
		/// <param name="critical">Critical hits are ignored here</param>
		public static void AnimateDodgeBody(GameObject body, Vector3 shotDirection, float amplitude, bool critical)
		{
			SpriteRenderer sp = body.GetComponentInChildren<SpriteRenderer>();
			// The colour is captured before flashing and written back on completion, so the body
			// never stays grey.
			Color c = sp.color;

			LeanTween.value(body, 0f, 1f, 0.1f)
				.setLoopPingPong(3)
				.setEaseInOutSine()
				.setOnUpdate((t) => sp.color = Color.Lerp(Consts.COLOR_LIGHT_GREY, c, t))
				.setOnComplete(() => sp.color = c);

			LeanTween.scale(body, Vector3.one * 1.05f, 0.15f)
				.setEase(LeanTweenType.easeShake)
				.setLoopPingPong(1);

			// This is half the hit knockback: 0.05 × amplitude.
			LeanTween.move(body, body.transform.position + shotDirection * amplitude * 0.05f, 0.17f);
		}

		/// <summary>
		/// Animates death of given object before destroying it
		/// </summary>
		/// <param name="body">GameObject of the body to animate</param>
		public static void AnimateDeath(GameObject body)
		{
			// Character and Rigidbody2D are required, and NavMeshAgent is optional. Disabling them
			// stops movement and collisions while the body fades.
			body.GetComponent<Character>().enabled = false;

			if (body.GetComponent<UnityEngine.AI.NavMeshAgent>())
				body.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

			body.GetComponent<Rigidbody2D>().simulated = false;

			LeanTween.scale(body, Vector3.one * 1.05f, 0.1f)
				.setEase(LeanTweenType.easeShake)
				.setLoopPingPong(1);

			// The fade starts after the first 0.1 s shake leg, and the object is destroyed when it
			// finishes.
			LeanTween.alpha(body, 0f, 0.4f)
				.setDelay(0.1f)
				.setOnComplete(() => Object.Destroy(body));
		}

		/// <summary>
		/// Animates the end screen of a winning game and manages expiration
		/// </summary>
		public static void AnimateVictory()
		{
			// A new EndGamePrefab instance is created on each call, and a PrefabAccessor must be
			// present in the scene.
			GameObject endGameCanvas = Object.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EndGamePrefab);
			TextMeshProUGUI text = endGameCanvas.GetComponentInChildren<TextMeshProUGUI>();
			Image bg = endGameCanvas.GetComponentInChildren<Image>();

			text.text = "VICTOIRE";

			//initializing animation
			text.transform.localScale = Vector3.one * 0.001f;

			text.color = Consts.COLOR_GREEN;

			// Multiplying white by t also scales alpha, so the background goes from transparent to
			// 40% white over 1 s.
			LeanTween.value(endGameCanvas, 0f, 0.4f, 1f)
				.setOnUpdate((t) => bg.color = Color.white * t);

			LeanTween.scale(text.transform as RectTransform, Vector2.one, 0.75f)
				.setEaseOutBounce()
				.setDelay(0.5f);

			// The text fades at 2.5 s for 0.25 s and then hands off to the menu transition.
			LeanTween.value(endGameCanvas, 1f, 0f, 0.25f)
				.setOnUpdate((t) => text.color = Consts.COLOR_GREEN * t)
				.setDelay(2.5f)
				.setOnComplete(GameLoader.ReturnToMenu);
		}

		/// <summary>
		/// Animates the end screen of a losing game and manages expiration
		/// </summary>
		public static void AnimateDefeat()
		{
			GameObject endGameCanvas = Object.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EndGamePrefab);
			TextMeshProUGUI text = endGameCanvas.GetComponentInChildren<TextMeshProUGUI>();
			Image bg = endGameCanvas.GetComponentInChildren<Image>();

			text.text = "ÉCHEC";

			// Subtracting a downward offset starts the text 500 units above its anchor; the move
			// below slides it back to where it started.
			Vector2 offset = Vector2.down * 500;

			(text.transform as RectTransform).anchoredPosition -= offset;

			text.color = Consts.COLOR_RED;

			// The background goes from transparent to 40% black over 1 s.
			LeanTween.value(endGameCanvas, 0f, 0.4f, 1f)
				.setOnUpdate((t) => bg.color = Color.black * t);

			LeanTween.move(text.transform as RectTransform, (text.transform as RectTransform).anchoredPosition + offset, 0.4f)
				.setDelay(0.5f);

			LeanTween.value(endGameCanvas, 1f, 0f, 0.25f)
				.setOnUpdate((t) => text.color = Consts.COLOR_RED * t)
				.setDelay(2.5f)
				.setOnComplete(GameLoader.ReturnToMenu);
		}
	}
}
