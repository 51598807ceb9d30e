/*
 * Lets a battle action report its opponent and whether it is fleeing.
 */
namespace Taldatia.Agents.InterfaceActions
{
	interface IBattleAction
	{
		Character GetOpponent();
		bool IsRunningAway();
	}
}
