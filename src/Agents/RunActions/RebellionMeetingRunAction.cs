using Taldatia.Agents.RunActions.RunActionParts;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Joins the rebels at the farm and waits for them all
	/// </summary>
	public class RebellionMeetingRunAction : RunAction
	{
		public RebellionMeetingRunAction(Character agent) : base(agent)
		{
			parts.Add(new RebellionMeetingRunActionPart(agent, this));
		}

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.Farm.transform.position;
		}
	}
}
