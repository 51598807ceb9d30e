/*
 * Carries an attack's damage, critical flag and defensive-shot flag from a character, and speaks
 * only now and then, picking a line from the DEFENSE array for defensive shots or the ATTACK array
 * otherwise.
 */
using UnityEngine;

namespace Taldatia.Agents.Messages
{
    public class AttackMessage : Message
    {
        public float Damages { get; private set; }
        public bool Critical { get; private set; }
        public bool DefensiveShot { get; private set; }
        private string[] MSG { get { return DefensiveShot ? DEFENSE : ATTACK;  } }

        public AttackMessage(Character sender, float damages, bool critical, bool defensiveShot = false) : base(sender)
        {
            Damages = damages;
            Critical = critical;
            DefensiveShot = defensiveShot;
        }

        public override string ToText()
        {
            // Random.value below 0.25 gives a line on about one call in four; the other calls
            // return an empty string.
            return Random.value < 0.25 ? MSG[Random.Range(0, MSG.Length)] : string.Empty;
        }
    }
}
