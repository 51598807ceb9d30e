/*
 * Scene-held instance, found through CachedBehaviour, that exposes prefabs and a sprite assigned
 * in the inspector through read-only properties. CameraBehaviour instantiates ChoicesPopupPrefab
 * from it, and Animations uses EndGamePrefab.
 */
using UnityEngine;

namespace Taldatia.Utils
{
	/// <summary>
	/// Holds references to prefabs and sprites via globals variables
	/// </summary>
	public class PrefabAccessor : CachedBehaviour<PrefabAccessor>
	{
		[Header ("Prefabs")]
		[SerializeField] private GameObject talkViewerPrefab;
		[SerializeField] private GameObject damageViewerPrefab;
		[SerializeField] private GameObject choicesPopupPrefab;
		[SerializeField] private GameObject stateViewer;
		[SerializeField] private GameObject endGamePrefab;
		[SerializeField] private GameObject effectCanvasPrefab;

		[Header ("Others")]
		[SerializeField] private Sprite moneySprite;

		/// <summary>
		/// These properties only return the serialized fields, so a field left unassigned in the
		/// inspector returns null.
		/// </summary>
		public GameObject TalkViewerPrefab => talkViewerPrefab;
		public GameObject DamageViewerPrefab => damageViewerPrefab;
		public GameObject ChoicesPopupPrefab => choicesPopupPrefab;
		public GameObject StateViewer => stateViewer;
		public GameObject EndGamePrefab => endGamePrefab;
		public GameObject EffectCanvasPrefab => effectCanvasPrefab;
		public Sprite MoneySprite => moneySprite;
	}
}
