/*
 * Has the player work a field as a coroutine: it claims the field through the field manager,
 * places the player near it for an 1800 stay timer, then gives FOOD_EFFECT random foods, shows one
 * label per distinct food and releases the field. If the field can't be entered, nothing is
 * changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Taldatia.Inventory.Props;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Environment;
using Taldatia.Environment.InteractableObjects;
using static Taldatia.Environment.Clock;
using Taldatia.UI;
using Taldatia.Utils;

namespace Taldatia.Agents.PlayerActions
{
    /// <summary>
    /// Action faite par le joueur pour travailler dans le champ d'un paysant.
    /// </summary>
    public class WorkInFieldPlayerAction : PlayerAction
    {
        public Prop playerChoice;

        public Field Field { get; protected set; }

        public WorkInFieldPlayerAction(Player player, Field field) : base(player) 
        {
            this.Field = field;
        }

        public override IEnumerator Run()
        {
            var fieldManager = CachedBehaviour<ObjectLocalizer>.Instance.FarmersFieldManager;

            Transform field = Field.transform;
            // When EnterField fails, the coroutine ends before the player is made static, so there
            // is nothing to undo.
            if (!fieldManager.EnterField(field))
            {
                yield break;
            }

            player.SetStatic(2);
            // A random direction, normalized, scaled by Random.value times 1.5, puts the player at
            // a distance from 0 up to 1.5 from the field's centre.
            Vector2 offset = Vector3.Normalize(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * Random.value * 1.5f;
            player.transform.position = field.position + (Vector3) offset;
            // 1800 matches WorkInFieldPlanActionPart's duration.
            var stayTimer = new Timer(1800);
            GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.StateViewer).GetComponent<StateViewer>().Init(player, stayTimer);
            yield return new WaitUntil(() => stayTimer.IsTimeOut);

            Dictionary<Food, int> propsEarned = new Dictionary<Food, int>();

            // With FOOD_EFFECT at 2, two foods are drawn, and each is added to the inventory on
            // its own.
            for (int i = 0; i < WorkInFieldPlanActionPart.FOOD_EFFECT; i++)
            {
                Food food = Food.GetRandomFoodInField();
                player.inventory.Add(food);

                // Counts equal Food keys, so two equal draws give one "+ 2" label instead of two
                // "+ 1" labels.
                if (!propsEarned.ContainsKey(food)) { propsEarned.Add(food, 1); } else { propsEarned[food]++; }
                CachedBehaviour<InventoryViewer>.Instance.Refresh();
            }

            float delay = 0;
            foreach (var prop in propsEarned)
            {
                GameObject.Instantiate(CachedBehaviour<PrefabAccessor>.Instance.EffectCanvasPrefab, player.transform)
                    .GetComponent<EffectViewer>()
                    .Init("+ " + prop.Value + " ", Color.green, CachedBehaviour<InventoryViewer>.Instance.PropSprites[prop.Key.Name], delay);
                // Each label starts 0.5 later than the one before, so labels for different foods
                // don't overlap.
                delay += 0.5f;
            }

            // Pairs with the EnterField call above and is reached only after that call succeeded.
            fieldManager.ExitField(field);
            player.UnsetStatic();
        }
    }
}
