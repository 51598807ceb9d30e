/*
 * Defines the messages agents exchange. Each Message records its sender and a read flag, and some
 * types also carry a payload. ToText returns a random reply from one of the shared French phrase
 * pools. The pools are static arrays on the base class, so every subclass draws from the same
 * data, picking an index with UnityEngine Random.Range over the pool length.
 */
using Taldatia.Inventory.Props;
using UnityEngine;

namespace Taldatia.Agents.Messages
{
	public abstract class Message
	{
		/// <summary>
		/// Set once in the constructor; getter-only, so it cannot change afterwards.
		/// </summary>
		public Character Sender { get; }
		/// <summary>
		/// Starts false, and only code in the same assembly may set it.
		/// </summary>
		public bool Read { get; internal set; }

		public Message(Character sender)
		{
			Sender = sender;
			Read = false;
		}

        /// <summary>
        /// Successive calls may return different replies, since subclasses pick at random.
        /// </summary>
        public abstract string ToText();

        // To keep random answers from being too repetitive, we first 
        // tried to put a specific label on each quality of answers (positive, neutral, negative),
        // But decided that it was more flexible to label them by context.
        protected static readonly string[] NO = {
            "Non.",
            "Non, merci.",
            "Sans façon.",
            "Désolé, mais non.",
            "Aucunement."
        };

        protected static readonly string[] OK = {
            "C'est d'accord.",
            "Marché conclut!",
            "C'est parti!",
            "Ok.",
            "Oui.",
            "Absolument.",
            "Tout à fait."
        };

        protected static readonly string[] THANKS = {
            "Fantastique!",
            "Merci!",
            "Merci. Sincèrement.",
            "C'est fort aimable.",
            "Je vous en suis reconnaissant.",
            "Mille merci!",
            "Je vous remercie."
        };

        protected static readonly string[] LIST = {
            "Voilà ce que j'ai à vous proposer.",
            "Jetez un oeil à mon stock.",
            "Regardons voir..."
        };

        protected static readonly string[] PURCHASE = {
            "Voilà mon offre:",
            "Je voudrai cela:"
        };

        protected static readonly string[] BUY_FOOD = {
            "Bonjour. Qu'avez vous de comestible à offrir.",
            "Montrez moi la nourriture que vous avez à offrir.",
            "J'ai faim. Pourriez vous m'aider?"
        };

		/// <summary>
		/// Being static readonly stops the field from being reassigned but not its elements from
		/// being changed, and any change would affect every message.
		/// </summary>
		protected static readonly string[] DEFENSE = new string[] {
			"Quelle est cette mascarade?",
			"LACHEZ MOI!",
			"Arrêtez, pauvre fou!",
			"Allez-vous en!",
			"Fichtre!",
			"Est-ce une rebellion?",
		};

		protected static readonly string[] ATTACK = new string[] {
            "À L'ATTAQUE!!",
			"CHAAARGEEEZZ!",
			"BAM!",
			"POUR VENGER MON FRÈRE, MORT ÉCRASÉ PAR CE RÉGIME TOTALITAIRE!",
			"PRENDS ÇA!",
			"L'AUTRE INCONNU A RAISON, VOUS N'ÊTES QU'UNE POURRITURE!",
			"TU NE PEUX PAS T'ENFUIR!",
			"TIENS!",
			"QU'EST-IL ARRIVÉ À MON FILS?",
			"Gnééé!",
			"JE NE ME TAIRAI PLUS!",
			"Je peux avoir un peu d'argent?"
		};

		protected static readonly string[] RANDOM_GENERAL = new string[]
		{
			"Les fraises du marché sont les meilleures du pays!",
			"15 dissidents se sont fait exécuté hier pour avoir refusé de respecter la liberté d’expression du roi.",
			"Quand mettrons-nous en place un régime de démocratie autocratique?",
			"La cuillère n’existe pas.",
			"Qui donc a coupé les cheveux du curé pendant son sommeil?",
			"Toujours pas de pluie... Penses-tu que les développeurs l'implémenteront?",
			"NE ME REGARDE PAS !! Je ne suis pas là.",
			"C'est difficile à croire, mais d'habitude je ne suis pas bavard...",
			"J'espère qu'il y aura du poulet ce midi.",
			"Une fois, je suis allé au nord du royaume. Je voulais explorer l'inconnu, et puis je me suis retrouvé face à un portail invisible... Impossible de passer!",
			"J'espère que les développeurs de ce monde réussiront leur semestre d'étude.",
			"Il parait que quand on meurt, le roi peut nous racheter. C'est flippant.",
			"Personne ne sait à qui appartient la barque sur la rivière.",
			"Je n'ai rien à dire.",
			"Il est interdit de sortir la nuit... Je me demande pourquoi. Qu'est-ce qui se trame par ici? Le roi est-il en danger?",
			"Je ne me sens pas en sécurité.",
			"Le roi détient à mon avis trop de puissance.",
			"En vrai, que savons nous réellement?",
			"Y a-t-il une vraie différence entre les paysans et les nobles?",
			"J'ai l'impression que tous les arbres me dévisagent",
			"Vous savez, moi je ne crois pas qu’il y ait de bonne ou de mauvaise situation. Moi, si je devais résumer ma vie aujourd’hui avec vous, je dirais que c’est d’abord des rencontres.",
			"Tu entends ce vent? Je pense qu'il nous parle... Malheureusement, je ne parle pas le vent.",
		};
	}

	/// <summary>
	/// A refusal reply with no payload.
	/// </summary>
	public class NoMessage : Message
	{
		public NoMessage(Character sender) : base(sender)
		{
		}

		public override string ToText()
		{
			// Integer Random.Range excludes its upper bound, so with 5 replies it returns 0 to 4
			// and never runs past the end.
			return NO[Random.Range(0, NO.Length)];
		}
	}

	public class ObjectListMessage<T> : Message
	{
		/// <summary>
		/// The private setter fixes the list reference outside the class, but callers can still add
		/// or remove items.
		/// </summary>
		public System.Collections.Generic.List<T> Content { get; private set; }

		public ObjectListMessage(Character sender, System.Collections.Generic.List<T> objects) : base(sender)
		{
			// Copies the list so later changes to the caller's list leave Content alone; the
			// elements themselves are shared, and a null list throws.
			Content = new System.Collections.Generic.List<T>(objects);
		}

		public override string ToText()
		{
			return LIST[Random.Range(0, LIST.Length)];
		}
	}

	public class OKMessage : Message
	{
		public OKMessage(Character sender) : base(sender)
		{
		}

		public override string ToText()
		{
			return OK[Random.Range(0, OK.Length)];
		}
	}

	public class PurchaseMessage : Message
	{
		/// <summary>
		/// The single prop this offer concerns, stored as given.
		/// </summary>
		public Prop Content { get; private set; }

		public PurchaseMessage(Character sender, Prop prop) : base(sender)
		{
			Content = prop;
		}

		public override string ToText()
		{
			return PURCHASE[Random.Range(0, PURCHASE.Length)];
		}
	}

	/// <summary>
	/// Farmer sends this back for every gift it receives.
	/// </summary>
	public class ThankfulMessage : Message
	{
		public ThankfulMessage(Character sender) : base(sender)
		{
		}

		public override string ToText()
		{
			return THANKS[Random.Range(0, THANKS.Length)];
		}
	}
}
