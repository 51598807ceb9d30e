using System.Collections.Generic;
using UnityEngine;
using Taldatia.Agents.PlanActions.PlanActionParts;
using Taldatia.Agents.RunActions;

namespace Taldatia.Agents.PlanActions
{
    /// <summary>
    /// Action sélectionnée par un agent.
    /// </summary>
    public abstract class PlanAction
    {
        /// <summary>
        /// Travel time is computed from the distance between InitPosition and Destination.
        /// </summary>
        public Vector3 InitPosition { get; private set; }
        public Vector3 Destination { get; protected set; }
        /// <summary>
        /// A plan action's totals are the sums over these parts.
        /// </summary>
        protected List<PlanActionPart> actionParts;

        public PlanAction(Vector3 initPosition)
        {
            this.actionParts = new List<PlanActionPart>();
            this.InitPosition = initPosition;
        }

        /// <summary>
        /// Retourne le temps du plan (depuis le début jusqu'à la fin).
        /// </summary>
        /// <param name="speed">Vitesse du personnage, influant sur le temps de déplacement.</param>
        /// <returns>Temps de réalisation du plan.</returns>
        public virtual float GetTimeToPerform(float speed)
        {
            // Travel time plus each part's own time.
            float result = getTimeToDestination(speed);
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetTimeToPerform();
            }
            return result;
        }
        public int GetHungerEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetHungerEffect();
            }
            return result;
        }

        public int GetPhysicalHealthEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetPhysicalHealthEffect();
            }
            return result;
        }
        public int GetMentalHealthEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetMentalHealthEffect();
            }
            return result;
        }
        public int GetMoneyEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetMoneyEffect();
            }
            return result;
        }
        public int GetFoodEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetFoodEffect();
            }
            return result;
        }
        public int GetFarmersOpinionEffect()
        {
            int result = 0;
            foreach (PlanActionPart p in actionParts)
            {
                result += p.GetFarmersOpinionEffect();
            }
            return result;
        }

        /// <summary>
        /// Retourne la liste des actions réelles correspondant aux Plan Actions fournies.
        /// </summary>
        /// <param name="character">Personnage devant effectuer les actions.</param>
        /// <param name="planActionList">Liste d'actions à convertir.</param>
        /// <returns>Liste d'actions réelles correspondantes.</returns>
        public static List<RunAction> ToRunActions(Character character, List<PlanAction> planActionList)
        {
            List<RunAction> result = new List<RunAction>();
            foreach (PlanAction planAction in planActionList)
            {
                result.Add(planAction.ToRunAction(character));
            }
            return result;
        }

        private float getTimeToDestination(float speed)
        {
            // Distance multiplied by speed, so a larger value means slower travel. E.g. distance
            // 10 with speed 2 gives 20.
            return (Destination - InitPosition).magnitude * speed;
        }

        /// <summary>
        /// Retourne l'action réelle correspondant à l'action de plan sans vérification de tranche horaire.
        /// </summary>
        /// <param name="character">Personnage devant effectuer l'action.</param>
        /// <returns>Action réelle correspondante.</returns>
        public abstract RunAction ToRunAction(Character character);

        /// <summary>
        /// Seconds since midnight bounding when the action may be planned.
        /// </summary>
        public abstract uint getMinHour();
        public abstract uint getMaxHour();
    }
} 
