/*
 * Runs a feed-the-dogs round loop with a state machine. The intro shuffles dogs and food and hides
 * every dog. Each round shows the next dog after the appear effect and enables the colliders of
 * all food and non-food objects. A match disables the colliders and plays the eating and success
 * sequences, followed by the next round or, once the food list is empty, a victory dance. A
 * mismatch plays the dog's refusal, and each round uses up the first food in the list, so three
 * foods give three rounds.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;
using UniRx;

namespace dogs
{
    public class FeedDogsManager : MonoBehaviour
    {
        public List<GameObject> foodList = new List<GameObject>();
        public List<GameObject> nonFoodList = new List<GameObject>();
        /// <summary>
        /// Food and non-food objects together, used only to switch their BoxCollider2D on and off;
        /// each one must carry a BoxCollider2D.
        /// </summary>
        List<GameObject> superList = new List<GameObject>();
        public List<DogAnims> dogData = new List<DogAnims>();
        public Sequence appearEffect;
        DogAnims currentDog;
        public GameObject snapPoint;
        int ddIdx;
        /// <summary>
        /// Name of the current state, kept up to date through the machine's change stream.
        /// </summary>
        public string inState;
        FiniteStateMachine<FeedDogsManager> state;
        public Sequence good;
        public Sequence bad;

        // Use this for initialization
        void Start()
        {
            state = new FiniteStateMachine<FeedDogsManager>(this);
            // Subscribed before the first change, so that change is captured as well.
            state.OnChagne.Subscribe(rx => inState = rx.ToString());
            state.ChangeState(new GameIntro());

            // Filled after the first state change; this works because ShowDogNFood touches the
            // colliders only in its delayed callback.
            superList.AddRange(foodList);
            superList.AddRange(nonFoodList);
        }
        // Update is called once per frame
        void Update()
        {
            state.Update();
        }

        void OnEnable()
        {
            // Paired with the removals in OnDisable, so a disabled manager stops reacting.
            Events.instance.AddListener<FeedBabyGame.MatchEvent>(this.OnMatchEvent);
            Events.instance.AddListener<FeedBabyGame.MisMatchEvent>(this.OnMisMatch);
        }
        void OnDisable()
        {
            Events.instance.RemoveListener<FeedBabyGame.MatchEvent>(this.OnMatchEvent);
            Events.instance.RemoveListener<FeedBabyGame.MisMatchEvent>(this.OnMisMatch);
        }

        void OnMatchEvent(FeedBabyGame.MatchEvent e)
        {
            DisableAllBox();
            state.ChangeState(new CheckFinished());
        }

        void OnMisMatch(FeedBabyGame.MisMatchEvent e)
        {
            // Without a refusal sequence, a mismatch gets no response, not even the bad sound.
            if(currentDog.refuse != null)
            {
                currentDog.refuse.Play();
                bad.Play();
            }
        }

        void DisableAllBox()
        {
            foreach (var item in superList)
            {
                item.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        void EnableAllBox()
        {
            foreach (var item in superList)
            {
                item.GetComponent<BoxCollider2D>().enabled = true;
            }
        }


        public class GameIntro : FSMState<FeedDogsManager>
        {
            public override void Init()
            {
                owner.dogData.Shuffle();
                owner.foodList.Shuffle();
                foreach (var item in owner.dogData)
                {
                    item.aeAnim.SetActive(false);
                }
                myMachnie.ChangeState(new ShowDogNFood());
            }
        }


        public class ShowDogNFood : FSMState<FeedDogsManager>
        {

            public override void Init()
            {
                // currentDog is replaced here, which is why CheckFinished captures the previous
                // dog's animation before changing state.
                var dog = owner.currentDog = owner.dogData.CircularNext(ref owner.ddIdx);
                var food = owner.foodList[0];
                // The dog appears and the items become clickable only after the appear effect has
                // run its length; the effect itself starts right away.
                AddDelay(owner.appearEffect.lenghtInSecconds, () =>
                {
                    dog.aeAnim.SetActive(true);
                    dog.idle.Play();
                    owner.EnableAllBox();
                });
                owner.appearEffect.Play();
            }

            public override void Close()
            {
                // Removing the first food as the round closes is what counts rounds down toward
                // the victory dance.
                owner.foodList.Remove(owner.foodList[0]);
            }
        }

        public class Wait : FSMState<FeedDogsManager>
        {

            public override void Init()
            {
            }

        }


        public class CheckFinished : FSMState<FeedDogsManager>
        {
            public override void Init()
            {
                AddDelay(owner.currentDog.eat.lenghtInSecconds, () =>
                {
                    Finish();
                });
                owner.currentDog.eat.Play();
                owner.good.Play();
                owner.DisableAllBox();
            }

            void Finish()
            {
                FSMState<FeedDogsManager> next = null;
                // ShowDogNFood's Close removes the played food, so this count is what remains.
                // With one food left before this round, it is now 0 and the dance follows.
                if (owner.foodList.Count == 0)
                {
                    next = new PlayVictoryDance();
                }
                else
                {
                    next = new ShowDogNFood();
                }
                // Captured now because ShowDogNFood's Init overwrites currentDog before the hide
                // runs.
                var ae = owner.currentDog.aeAnim;
                // The old dog is hidden halfway through the next appear effect. With a 2 s effect,
                // it vanishes at 1 s and the new dog shows at 2 s.
                next.AddDelay(owner.appearEffect.lenghtInSecconds / 2, () =>
                {
                    ae.SetActive(false);
                });

                myMachnie.ChangeState(next);
            }
        }

        public class PlayVictoryDance : FSMState<FeedDogsManager>
        {
            public override void Init()
            {
                AddDelay(owner.appearEffect.lenghtInSecconds, () =>
                {
                    foreach (var dog in owner.dogData)
                    {
                        dog.aeAnim.SetActive(true);
                        dog.dance.Play();
                        var z = dog.aeAnim.gameObject.transform.localPosition.z;
                        // Each dog is moved to its local x-y origin, keeping its own local z.
                        dog.aeAnim.gameObject.transform.localPosition = Vector3.zero.UpZ(z);
                    }
                });
                owner.appearEffect.Play();
            }
        }
    }
}
