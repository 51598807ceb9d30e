/*
 * Wraps free text from a character; a null or empty text is replaced by a random RANDOM_GENERAL
 * line each time ToText is called.
 */
using UnityEngine;

namespace Taldatia.Agents.Messages
{
    public class DefaultMessage : Message
    {
        private string content;
        public DefaultMessage(Character sender, string content = "") : base(sender) { this.content = content; }

        public override string ToText()
        {
            return string.IsNullOrEmpty(content) ? RANDOM_GENERAL[Random.Range(0, RANDOM_GENERAL.Length)] : content;
        }
    }
}
