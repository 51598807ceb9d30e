using System.Collections;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action effectuée par le joueur.
    /// </summary>
    public abstract class PlayerAction
    {
        protected Player player;

        public PlayerAction(Player player)
        {
            this.player = player;
        }

        /// <summary>
        /// Runs as a coroutine; the action is over when the enumerator ends.
        /// </summary>
        public abstract IEnumerator Run();
    }
}
