/*
 * Abstract Message subtype that adds nothing beyond passing the sender to the base constructor.
 */
using UnityEngine;

namespace Taldatia.Agents.Messages
{
    public abstract class InterpellationMessage : Message
    {
        public InterpellationMessage(Character sender) : base(sender) { }
    }
}
