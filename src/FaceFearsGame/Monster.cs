/*
 * Drives one pooled monster through a small state machine. Each activation starts Intro; when the
 * intro sequence ends, Idle takes over, counts down idleTime and then switches to MonsterVictory,
 * which raises MonsterWon after the first loop of its sequence. Pressing the linked button puts a
 * monster that is not dying or victorious into DeathState and raises MonsterDied. When the death
 * sequence ends, the bubble is shown and the monster is deactivated. OnEnable and OnDisable pair
 * up every subscription, and each state's Close unhooks what its Init hooked and stops its
 * sequence.
 */
using GameBasics;
using UnityEngine;

namespace FaceFearsGame
{
    public class Monster : MonoBehaviour
    {
        public FiniteStateMachine<Monster> state;

        public Sequence introSequence;
        public Sequence idleSequence;
        public Sequence monsterVictorySequence;
        public Sequence deathSequence;

        public GameObject deathBubble;
        public GameObject AEAnim;
        public int ResetFrameForAnim;

        public Button button;

        public float idleTime = 3f;

        void Awake()
        {
            // Created in Awake because Unity calls Awake before the first OnEnable, and OnEnable
            // uses the machine straight away.
            state = new FiniteStateMachine<Monster>(this);
        }

        void OnEnable()
        {
            // Starting at Intro here means each reuse from the pool begins fresh.
            state.ChangeState(new IntroState());
            button.buttonPressedEvent += OnButtonPressed;

            StringEvents.instance.AddListener("DisableMonsters", OnDisableMonsters);
        }

        void Update()
        {
            state.Update();
        }

        void OnDisable()
        {
            // The AEAnim is made fully transparent and forced to redraw before it is hidden.
            AEAnim.GetComponent<AfterEffectAnimation>().opacity = 0.0f;
            AEAnim.GetComponent<AfterEffectAnimation>().GoToCurrentFrameForced();
            AEAnim.SetActive(false);

            introSequence.Stop();
            idleSequence.Stop();
            monsterVictorySequence.Stop();
            deathSequence.Stop();
            button.buttonPressedEvent -= OnButtonPressed;

            StringEvents.instance.RemoveListener("DisableMonsters", OnDisableMonsters);
        }

        void OnDisableMonsters(object args)
        {
            // Dying monsters stay active so their death sequence can finish and release their
            // bubble.
            if (!(state.State is DeathState))
            {
                gameObject.SetActive(false);
            }
        }

        void OnButtonPressed()
        {
            // Presses are ignored once dying or victorious, so MonsterDied is raised at most once
            // per activation.
            if (!(state.State is DeathState) && !(state.State is MonsterVictoryState))
            {
                state.ChangeState(new DeathState());
                StringEvents.instance.Raise("MonsterDied", null);
            }
        }
    }

    public class IntroState : FSMState<Monster>
    {
        public override void Init()
        {
            owner.introSequence.Play();
            owner.introSequence.OnSequenceEnded += OnSequenceEnded;
        }

        void OnSequenceEnded()
        {
            owner.state.ChangeState(new IdleState());
        }

        public override void Close()
        {
            owner.introSequence.OnSequenceEnded -= OnSequenceEnded;
            owner.introSequence.Stop();
        }
    }

    public class IdleState : FSMState<Monster>
    {
        float timer = 0;
        public override void Init()
        {
            owner.idleSequence.Play();
            // With an idleTime of 5, Update reaches zero after about 5 seconds of frame time and
            // switches to MonsterVictory.
            timer = owner.idleTime;
        }

        public override void Update()
        {
            timer -= Time.deltaTime;

            if (timer <=0)
            {
                owner.state.ChangeState(new MonsterVictoryState());
            }
        }

        public override void Close()
        {
            owner.idleSequence.Stop();
        }
    }

    public class MonsterVictoryState : FSMState<Monster>
    {
        public override void Init()
        {
            owner.monsterVictorySequence.Play();
            owner.monsterVictorySequence.OnSequenceEndedFirstLoop += OnSequenceEnded;
        }

        void OnSequenceEnded()
        {
            StringEvents.instance.Raise("MonsterWon", null);
        }

        public override void Close()
        {
            owner.monsterVictorySequence.OnSequenceEndedFirstLoop -= OnSequenceEnded;
            owner.monsterVictorySequence.Stop();
        }
    }

    public class DeathState : FSMState<Monster>
    {
        public override void Init()
        {
            owner.deathSequence.Play();
            owner.deathSequence.OnSequenceEnded += OnSequenceEnded;

        }

        void OnSequenceEnded()
        {
            // The bubble is reset before it rises. Deactivating the monster then runs OnDisable
            // cleanup.
            owner.deathBubble.SetActive(true);
            owner.deathBubble.GetComponent<ResetPositionOnDisable>().ResetPositionNow();
            owner.gameObject.SetActive(false);
        }

        public override void Close()
        {
            owner.deathSequence.OnSequenceEnded -= OnSequenceEnded;
            owner.deathSequence.Stop();
        }
    }


}
