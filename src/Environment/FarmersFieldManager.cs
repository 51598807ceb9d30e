using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Taldatia.Environment
{
	/// <summary>
	/// Manages the fields, its children, and how many workers each one holds
	/// </summary>
	public class FarmersFieldManager : MonoBehaviour
	{
		[SerializeField]
		private int maxWorkersPerField = 4;

		private readonly Dictionary<Transform, int> workers = new Dictionary<Transform, int>();

		/// <summary>
		/// The fields, nearest first
		/// </summary>
		public List<Transform> GetFields(Vector3 position)
		{
			return transform.Cast<Transform>().OrderBy(f => Vector2.Distance(f.position, position)).ToList();
		}

		public Transform GetFieldByPosition(Vector3 position) => GetFields(position)[0];

		/// <summary>
		/// Takes a place in the field, refused while it holds its most workers
		/// </summary>
		public bool EnterField(Transform field)
		{
			workers.TryGetValue(field, out int count);
			if (count >= maxWorkersPerField)
				return false;

			workers[field] = count + 1;
			return true;
		}

		public void ExitField(Transform field)
		{
			if (workers.TryGetValue(field, out int count) && count > 0)
				workers[field] = count - 1;
		}
	}
}
