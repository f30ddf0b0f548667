using UnityEngine;
using System.Collections.Generic;
using GameBasics;

namespace PhotoRobotGame
{
    public enum CardType { Eyes, Nose, Mouth, Hair }

    [System.Serializable]
    public class CardPair
    {
        /// <summary>
        /// Overwritten with the card's name on every Initialize.
        /// </summary>
        public string name;
        public CardType type;
		//a card is the object that can be dragged onto the robot and will either
		//trigger something if correctly placed or will snap back if in the wrong spot
        public GameObject Card;
        //the animation played on the robot when each card is placed
		//these GameObjects aren't instantiated, they are disabled in the Prefab then enabled
		//when their corresponding card snaps to the robot
        public GameObject AttachedAnim;
		
		//sequence is played when a card snaps to the robot, activating the
		//AttachedAnim that corresponds to that card
        public Sequence attachedSequence;

		//nearly all sound is handled by Sequences in this game
		public Sequence attachSoundSequence;

		//marks the card whose animation is currently shown for its type
		[System.NonSerialized]
        public bool isCurrentAnimOfType;
    }

    [ExecuteInEditMode]
    public class PhotoRobotManager : MonoBehaviour
    {
		#region Properties
		/// <summary>
		/// The last manager to run Awake becomes the instance.
		/// </summary>
		public static PhotoRobotManager instance;
		public Sequence placementSoundSequence;
		public Transform snapTarget;
		public bool init = false;
		public List<CardPair> cardPairs = new List<CardPair>();

		#endregion

		/// <summary>
		/// Returns the pair whose animation is shown for this type, or null if none is shown yet.
		/// </summary>
		CardPair GetCurrentCardPairByType(CardType type)
        {
            foreach (CardPair cp in cardPairs)
            {
                if (cp.type == type && cp.isCurrentAnimOfType)
                    return cp;
            }

            return null;
        }
		#region MonoBehaviour
		private void Awake()
        {
            instance = this;
        }
		#endregion
	
		#region Public

		/// <summary>
		/// A card not in cardPairs gets only the log; only the first matching pair is handled.
		/// </summary>
		public void CardSnapped(GameObject card)
		{
            Debug.Log("Snapping");
			foreach(CardPair cp in cardPairs)
			{
                if (cp.Card == card)
                {
					// disable the animation & sound for any previous card of this type //
                    CardPair prevCP = GetCurrentCardPairByType(cp.type);
                    // Only one animation per type is shown, so the previous one is made inert and
                    // hidden before this one is turned on.
                    if (prevCP != null)
                    {
                        prevCP.attachedSequence.Inert = true;
                        prevCP.AttachedAnim.SetActive(false);

                        prevCP.isCurrentAnimOfType = false;

                    }

					// enable the animation & sound for this card //
                    cp.attachedSequence.Inert = false;
                    cp.AttachedAnim.SetActive(true);

                    cp.isCurrentAnimOfType = true;

                    if (cp.attachSoundSequence)
                        cp.attachSoundSequence.Play();

					if (placementSoundSequence)
                    	placementSoundSequence.Play();

					break;
				}
			}
		}
		#endregion
		#region Private
		/// <summary>
		/// Also runs in the editor, so ticking init there sets up the cards once and resets the
		/// flag.
		/// </summary>
		private void Update()
		{
			if(init == true)
			{
				Initialize();
				init = false;
			}
		}

		private void Initialize()
		{
			// Creates a shared snap target if none is set; every card snaps to this one target.
			if(snapTarget == null)
			{
				snapTarget = new GameObject("SnapTarget").transform;
			}

			// Sibling of the manager, so it follows the manager's parent and not the manager's own
			// transform.
			snapTarget.parent = transform.parent;

			foreach(CardPair cp in cardPairs)
			{
				if(cp.Card != null)
				{
					GameObject go = cp.Card;

					//the name of the pair will default to the name of the card, but can be overridden
					cp.name = go.name;
					
					go.EnsureComponentB<CardBehaviour>();

					SnapToSpot s2s = go.EnsureComponentB<SnapToSpot>();
					s2s.spot = snapTarget;
					// Cards do not snap on their own; the snapping component decides when to snap.
					s2s.automaticallySnap = false;

					go.EnsureComponentB<Selectable>();
					DragWithMouse dwm = go.EnsureComponentB<DragWithMouse>();
					
					// A collider is added only when the card has none, so an existing one is left
					// untouched.
					if(!go.GetComponent<BoxCollider2D>())
					{
						go.AddComponent<BoxCollider2D>();
					}

				}
			}
		}
		#endregion
	}
}
