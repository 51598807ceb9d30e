using System.Collections;
using Taldatia.Environment;
using Taldatia.Utils;

namespace Taldatia.Agents.RunActions
{
	/// <summary>
	/// Goes to the farm and asks the farmers to rebel: the agent becomes the rebel when none is
	/// set
	/// </summary>
	public class AskForRebellionRunAction : RunAction
	{
		public AskForRebellionRunAction(Character agent) : base(agent) { }

		protected override void Prepare()
		{
			Destination = CachedBehaviour<ObjectLocalizer>.Instance.Farm.transform.position;
		}

		public override IEnumerator Run()
		{
			yield return base.Run();

			if (!CachedBehaviour<CollectiveFarmer>.Instance.rebel)
				CachedBehaviour<CollectiveFarmer>.Instance.JoinRebellionGroup(agent);
		}
	}
}
