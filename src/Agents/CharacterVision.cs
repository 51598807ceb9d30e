/*
 * Each frame, clears People and refills it with the living characters, other than the one this
 * object belongs to, whose distance from this object is within its CircleCollider2D's radius.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Taldatia.Agents
{
	/// <summary>
	/// Holds the living characters within the radius of its CircleCollider2D
	/// </summary>
	public class CharacterVision : MonoBehaviour
	{
		public List<Character> People { get; } = new List<Character>();

		private void Update()
		{
			Reset();

			Character self = GetComponentInParent<Character>();
			float radius = GetComponent<CircleCollider2D>().radius;
			// The distance is measured in 2D, so z is ignored.
			People.AddRange(FindObjectsOfType<Character>().Where(c => c != self && !c.Dead && Vector2.Distance(c.transform.position, transform.position) <= radius));
		}

		public void Reset() => People.Clear();
	}
}
