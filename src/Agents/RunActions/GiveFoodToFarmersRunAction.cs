using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Gives one food to the farmers at the farm
	/// </summary>
	public class GiveFoodToFarmersRunAction : RunAction
	{
		public GiveFoodToFarmersRunAction(Character agent) : base(agent)
		{
			parts.Add(new GiveFoodToFarmersRunActionPart(agent, this));
		}

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.Farm.transform.position;
		}
	}
}
