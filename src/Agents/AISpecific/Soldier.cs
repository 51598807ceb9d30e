/*
 * A soldier agent: the base AI with night actions turned off.
 */
using UnityEngine;
using Taldatia.Environment;
using Taldatia.Agents.RunActions;

namespace Taldatia.Agents.AISpecific
{
	public class Soldier : AI
    {
		protected override void Start()
        {
            base.Start();

            hasActionDuringNight = false;
		}
	}
}
