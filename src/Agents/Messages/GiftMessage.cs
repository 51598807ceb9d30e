/*
 * Hands a prop from the sender to the receiver as Content; it has no spoken text, so ToText
 * returns an empty string.
 */
using UnityEngine;
using Taldatia.Inventory.Props;

namespace Taldatia.Agents.Messages
{
    public class GiftMessage : Message
    {

        public Prop Content { get; private set; }

        public GiftMessage(Character sender, Prop prop) : base(sender) 
        {
            Content = prop;
        }

        public override string ToText()
        {
            return string.Empty;
        }
    }
}
