/*
 * Asks the receiver to sell food; its text is a random entry of the BUY_FOOD array.
 */
using UnityEngine;

namespace Taldatia.Agents.Messages
{
    public class BuyFoodMessage : Message
    {
        public BuyFoodMessage(Character sender) : base(sender) { }

        public override string ToText()
        {
            return BUY_FOOD[Random.Range(0, BUY_FOOD.Length)];
        }
    }
}
