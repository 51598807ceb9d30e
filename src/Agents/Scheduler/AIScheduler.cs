using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Taldatia.Agents.PlanActions;
using Taldatia.Environment;

namespace Taldatia.Agents.Scheduler
{
	/// <summary>
	/// Plans a day from 8:00 to 24:00: each step takes the plan action that does the most good
	/// for its time, as its parts declare it, among those that fit in their hours and spend no
	/// money nor food the agent lacks
	/// </summary>
	public class AIScheduler
	{
		/// <summary>
		/// Game seconds added to each action's time when comparing them, so that quick actions
		/// are not worth everything
		/// </summary>
		private const float TIME_MARGIN = 600;

		/// <summary>
		/// Worth of a point of the farmers' opinion for the first gifts of a day; each point more
		/// gained the same day is worth less, by e^-1 every OPINION_SPREAD points, so that the
		/// noble spreads its gifts over the days instead of giving all its food at once
		/// </summary>
		private const float OPINION_WORTH = 2, OPINION_SPREAD = 6;

		/// <summary>
		/// Worth of a game second of wandering: the noble wanders when nothing else does more good
		/// for its time
		/// </summary>
		private const float LEISURE = 0.0004f;

		/// <summary>
		/// Food kept for the meals to come: more is worth only what it sells or gives for
		/// </summary>
		private const int FOOD_KEPT = 3;

		public List<PlanAction> plannedActions = new List<PlanAction>();

		public void PlanDay(AgentModel model)
		{
			IEnumerator plan = Plan(model);
			while (plan.MoveNext()) { }
		}

		/// <summary>
		/// Plans one action a frame
		/// </summary>
		public IEnumerator PlanDayAsync(AgentModel model)
		{
			return Plan(model);
		}

		private IEnumerator Plan(AgentModel model)
		{
			plannedActions = new List<PlanAction>();
			int startOpinion = model.FarmersOpinion;
			float time = Clock.MORNING;

			while (true)
			{
				PlanAction best = null;
				AgentModel bestModel = model;
				float bestScore = 0, bestTime = 0;

				foreach (PlanAction action in Candidates(model.Position))
				{
					float duration = action.GetTimeToPerform(model.Speed);
					if (time < action.getMinHour() || time + duration > action.getMaxHour())
						continue;
					if (model.Money + action.GetMoneyEffect() < 0 || model.Food + action.GetFoodEffect() < 0)
						continue;

					AgentModel after = Apply(model, action, duration);
					float score = action is RandomMovePlanAction
						? LEISURE
						: (Utility(after, startOpinion) - Utility(model, startOpinion)) / (duration + TIME_MARGIN);

					// Only what does good is planned: the day's end is left free rather than
					// spent giving away or eating food the noble would rather keep
					if (score > bestScore)
					{
						best = action;
						bestModel = after;
						bestScore = score;
						bestTime = duration;
					}
				}

				if (best == null)
					yield break;

				plannedActions.Add(best);
				model = bestModel;
				time += bestTime;
				yield return null;
			}
		}

		private static IEnumerable<PlanAction> Candidates(Vector3 position)
		{
			yield return new EatFoodPlanAction(position);
			yield return new BuyFoodPlanAction(position);
			yield return new WorkInFieldPlanAction(position);
			yield return new GiveFoodToFarmersPlanAction(position);
			yield return new SellFoodInCastlePlanAction(position);
			yield return new RandomMovePlanAction(position);
		}

		/// <summary>
		/// The agent after the action: its effects, and the needs fallen during its time
		/// </summary>
		private static AgentModel Apply(AgentModel model, PlanAction action, float duration)
		{
			model.Hunger = Mathf.Clamp(model.Hunger + action.GetHungerEffect() - Mathf.RoundToInt(Character.HUNGER_DECAY * 100 * duration), 0, 100);
			model.PhysicalHealth = Mathf.Clamp(model.PhysicalHealth + action.GetPhysicalHealthEffect() - Mathf.RoundToInt(Character.PHYSICAL_HEALTH_DECAY * 100 * duration), 0, 100);
			model.MentalHealth = Mathf.Clamp(model.MentalHealth + action.GetMentalHealthEffect() - Mathf.RoundToInt(Character.MENTAL_HEALTH_DECAY * 100 * duration), 0, 100);
			model.FarmersOpinion = Mathf.Clamp(model.FarmersOpinion + action.GetFarmersOpinionEffect(), 0, 100);
			model.Money += action.GetMoneyEffect();
			model.Food += action.GetFoodEffect();

			// A wander ends anywhere: the next travel is counted from where it started
			if (!(action is RandomMovePlanAction))
				model.Position = action.Destination;

			return model;
		}

		/// <summary>
		/// How well the agent does: low needs weigh more the lower they are, and each more food,
		/// coin or point of opinion gained since the day's start is worth less than the one before
		/// </summary>
		private static float Utility(AgentModel model, int startOpinion)
		{
			float result = OPINION_WORTH * OPINION_SPREAD * (1 - System.MathF.Exp(-(model.FarmersOpinion - startOpinion) / OPINION_SPREAD));

			foreach (int need in new[] { model.Hunger, model.PhysicalHealth, model.MentalHealth })
				result -= (100 - need) * (100 - need) / 50f;

			for (int i = 1; i <= Mathf.Min(model.Food, FOOD_KEPT); i++)
				result += 6f / i;

			return result + 10f * Mathf.Log(1 + model.Money);
		}
	}
}
