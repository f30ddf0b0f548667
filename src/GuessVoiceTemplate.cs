/*
 * Builds a guess-the-animal-voice game out of child objects under this transform. It runs once
 * each time the init flag is ticked, including in the editor. Init creates or reuses a character
 * state machine, an event translator that maps raised strings to state changes and actions, a
 * button row, a pool of per-animal reactors, a score keeper and a decor switcher. Per animal,
 * InitReactor builds the reactor and its sequences, then Init adds the ended event and the button
 * that points at that reactor. InitReactor uses reactorParent and reactorPool, so it only works
 * after Init has assigned them. Lists this code fills itself are cleared before refilling, so a
 * rerun rebuilds them instead of adding to old entries.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;

[ExecuteInEditMode]
public class GuessVoiceTemplate : MonoBehaviour {
 /// <summary>
 /// Each entry gets its own reactor, ended event and button, matched by the entry's name; the count
 /// also becomes the score needed to win.
 /// </summary>
 public List<AnimalMatchToInit> animalMatches = new List<AnimalMatchToInit>(); 
 public Sequence sillhouetteSequence;
 public Sequence sillhouetteFadeSequence;
 public Sprite thoughtBubbleSprite;

 public TextBoxController scoreTextBox;

 public Sequence CharIntroSequence;
 public Sequence CharWaitingSequence;
 public Sequence CharWrongChoiceSequence;
 public Sequence CharIdleSequence;
 public Sequence CharMinorVictorySequence;
 public Sequence CharVictorySequence;

 public GameObject spinnerObjectToEnableOnWin;
 public GameObject repeatVictoryToDisableOnRestart;

 public List<GameObject> sceneDecorParents = new List<GameObject>();

 /// <summary>
 /// Inspector toggle: Update runs Init once and resets it to false, so each tick rebuilds the setup
 /// a single time.
 /// </summary>
 public bool init;

 private Transform reactorParent;
 private GameObjectPool reactorPool;

 void Update(){
   if (init) {
     Init();
     init = false;
   }
 }

 void Init(){

   Transform characterTransform;
   transform.MakeChildIfDoesntExist("Character", out characterTransform);
   CharacterBetaStateMachine characterStateMachine = characterTransform.gameObject.EnsureComponentB<CharacterBetaStateMachine>();
    // The three states filled with true (Intro, WrongChoice, MinorVictory) are the ones whose
    // "...Ended" strings the translator listens for below.
    characterStateMachine.Ensure("Intro").Fill(CharIntroSequence, true);
    characterStateMachine.Ensure("Waiting").Fill(CharWaitingSequence);
    characterStateMachine.Ensure("WrongChoice").Fill(CharWrongChoiceSequence, true);
    characterStateMachine.Ensure("Idle").Fill(CharIdleSequence);
    characterStateMachine.Ensure("MinorVictory").Fill(CharMinorVictorySequence, true);
    characterStateMachine.Ensure("Victory").Fill(CharVictorySequence);
    characterStateMachine.defaultState = characterStateMachine.Ensure("Intro");

    Transform translatorTransform;
    transform.MakeChildIfDoesntExist("Translator", out translatorTransform);
    EventTranslator translatorEvent = translatorTransform.gameObject.EnsureComponentB<EventTranslator>();

    // The full loop wired here: Intro ends, then Waiting plus SpawnObj; the shadow fades in and
    // buttons are enabled; a press goes to Idle and hides the buttons; the animal sequence ends,
    // then IncrementScore; "InertScore" leads to MinorVictory, and its end goes back to Intro.
    translatorEvent.eventSets.Clear();
    // Thought bubbles in
    translatorEvent.Ensure("OnIntro", "ReSortDecor");

    // no intro animal - spawn shadow and wait
    translatorEvent.Ensure("IntroEnded", "GoTo", "Waiting");    

    // IntroEnded has two entries, so both the state change and the spawn string fire from the same
    // event; the spawn is picked up by SpawnObjectOnString on the Reactors child.
    translatorEvent.Ensure("IntroEnded", "SpawnObj");

    // allow press
    translatorEvent.Ensure("ShadowFadedIn", "EnableButtons");

    // acknowledge
    // if anything - stay idle
    translatorEvent.Ensure("OnButtonReact", "GoTo", "Idle");    

    // Buttons are hidden on any reaction, so one pick can't be followed by a second press while
    // the character acknowledges it.
    translatorEvent.Ensure("OnButtonReact", "DisableButtons");    

    // acknowledge miss
    translatorEvent.Ensure("OnButtonMissed", "GoTo", "WrongChoice");    

    // wrongchoice SEQ has SOUND
    translatorEvent.Ensure("OnWrongChoice", "DisableButtons");    

    // wait again if game isnt over
    translatorEvent.Ensure("WrongChoiceEnded", "GoTo", "Waiting");  

    // renable buttons  
    translatorEvent.Ensure("WrongChoiceEnded", "EnableButtons");  

    // increase score 
    translatorEvent.Ensure("AnimalFinished", "IncrementScore");  

    // minor victory for this animal
    translatorEvent.Ensure("InertScore", "GoTo", "MinorVictory");  

    // restart loop
    translatorEvent.Ensure("MinorVictoryEnded", "GoTo", "Intro");  

    // sequence finished - do victory dance and into replay
    translatorEvent.Ensure("GameFinished", "GoTo", "Victory");

    // sequence finished - do victory dance and into replay
    translatorEvent.Ensure("GameFinished", "EnableSpinner");

    // restart loop
    translatorEvent.Ensure("ResetGame", "GoTo", "Intro");

    // reset score
    translatorEvent.Ensure("ResetGame", "ResetScore");

   Transform buttonsParentTransform;
   transform.MakeChildIfDoesntExist("Buttons", out buttonsParentTransform);
   // The button parent starts hidden and is shown only when EnableButtons is raised, after the
   // shadow has faded in.
   buttonsParentTransform.gameObject.EnsureComponentB<DisableOnAwake>();
   if(thoughtBubbleSprite){
    // Placing the bubble under the button parent means it shows and hides together with the
    // buttons.
    buttonsParentTransform.tMakeChildIfDoesntExist("ThoughtBubble").gameObject.EnsureComponentB<SpriteRenderer>().sprite = thoughtBubbleSprite;
   }

   transform.MakeChildIfDoesntExist("Reactors", out reactorParent);
    reactorPool = reactorParent.gameObject.EnsureComponentB<GameObjectPool>();
    // The pool's object list is cleared here because InitReactor adds one reactor per animal to
    // it.
    reactorPool.disableAllOnAwake = true;
    reactorPool.objects.Clear();
    reactorParent.gameObject.EnsureComponentB<SpawnObjectOnString>();

    // One object toggles the whole button row, shown on "EnableButtons" and hidden on
    // "DisableButtons".
    EnableObjectOnString enableButtonsString = transform.tMakeChildIfDoesntExist("EnableButtons").gameObject.EnsureComponentB<EnableObjectOnString>();
    enableButtonsString.objectToEnable = buttonsParentTransform.gameObject;
    enableButtonsString.enableString = "EnableButtons";
    enableButtonsString.disableString = "DisableButtons";

   Transform sequenceEndedParentTransform;
   transform.MakeChildIfDoesntExist("SequenceEndedEvents", out sequenceEndedParentTransform);

   ScoreKeeper scoreKeeper = transform.tMakeChildIfDoesntExist("ScoreKeeper").gameObject.EnsureComponentB<ScoreKeeper>();
   scoreKeeper.scoreTextBox = scoreTextBox;
   // Winning takes one point per animal: with 3 entries in animalMatches, scoreToWin is 3.
   scoreKeeper.scoreToWin = animalMatches.Count;

   // This sequence plays itself when "IncrementScore" is raised; its contents are not set up here.
   Sequence victorySequence = transform.tMakeChildIfDoesntExist("ScoreSoundSequence").gameObject.EnsureComponentB<Sequence>();
   PlaySequenceOnString playVictorySequenceOnWin = victorySequence.gameObject.EnsureComponentB<PlaySequenceOnString>();
   playVictorySequenceOnWin.sequenceToPlay = victorySequence;
   playVictorySequenceOnWin.str = "IncrementScore";

   if(spinnerObjectToEnableOnWin){
    EnableObjectOnString spinnerEnabler = transform.tMakeChildIfDoesntExist("SpinnerEnabler").gameObject.EnsureComponentB<EnableObjectOnString>();
    spinnerEnabler.enableString = "EnableSpinner";
    spinnerEnabler.objectToEnable = spinnerObjectToEnableOnWin;
   }

   if(repeatVictoryToDisableOnRestart){
    EnableObjectOnString enablerOnReset = transform.tMakeChildIfDoesntExist("RepeatVictoryDisable").gameObject.EnsureComponentB<EnableObjectOnString>();
    // Only a disable string is set, so this object just hides the given object when "ResetGame" is
    // raised.
    enablerOnReset.disableString = "ResetGame";
    enablerOnReset.objectToEnable = repeatVictoryToDisableOnRestart;
   }

   Transform decorParentTransform = transform.tMakeChildIfDoesntExist("Decor");
   ChangingDecor changingDecor = decorParentTransform.gameObject.EnsureComponentB<ChangingDecor>();
   // Each decor parent is moved under "Decor" and deactivated before PopulateFromChildren reads
   // the children.
   foreach(var sceneDecorParent in sceneDecorParents){
    sceneDecorParent.transform.parent = decorParentTransform;
    sceneDecorParent.SetActive(false);
   }
   changingDecor.PopulateFromChildren();


   // The loop index spaces the buttons along x: the third animal (i = 2) is shifted 2 units right
   // and 1 unit in z from the spot where it was created.
   var i = 0;
   foreach (AnimalMatchToInit animalMatch in animalMatches) {

      ButtonReactor buttonReactor = InitReactor(animalMatch);

      // Raises "AnimalFinished" when this animal's own sequence ends; that sequence is played from
      // the reactor's fade sequence.
      RaiseStringOnSequenceEnded endedEvent = sequenceEndedParentTransform.tMakeChildIfDoesntExist(animalMatch.name).gameObject.EnsureComponentB<RaiseStringOnSequenceEnded>();
       endedEvent.sequence = animalMatch.animalSequence;
       endedEvent.str = "AnimalFinished";

      Transform buttonTransform;
      // Position, scale and components are set only when this call returns true; otherwise the
      // existing child is left as it is, so manual edits to it survive a rerun.
      if (buttonsParentTransform.MakeChildIfDoesntExist(animalMatch.name, out buttonTransform)) {
        buttonTransform.position += new Vector3(1 * i, 0, -1);
        buttonTransform.localScale = new Vector3(2,2,2);
        buttonTransform.gameObject.EnsureComponentB<SpriteRenderer>().sprite = animalMatch.sprite;
        Button buttonComponent  = buttonTransform.gameObject.EnsureComponentB<Button>();
        buttonComponent.reactor = buttonReactor;
        buttonComponent.gameObject.EnsureComponentB<BoxCollider2D>();
        buttonComponent.gameObject.EnsureComponentB<ButtonExpand>();
        buttonComponent.gameObject.EnsureComponentB<RaiseStringOnButtonMiss>();
      }

      i++;
    }
  }


  /// <summary>
  /// Builds the reactor for one animal. It creates a child named after the animal plus "React",
  /// adds it to the pool for spawning, and adds two sequences. The looping shadow sequence plays
  /// the shared silhouette and this animal's sound. It raises "ShadowFadedIn" and stops when the
  /// reactor is pressed. The fade sequence plays on press, running the shared fade and then the
  /// animal's own sequence.
  /// </summary>
  private ButtonReactor InitReactor(AnimalMatchToInit animalMatch){
    Transform reactorTransform;
    reactorParent.MakeChildIfDoesntExist(animalMatch.name + "React", out reactorTransform);
    ButtonReactor buttonReactor = reactorTransform.gameObject.EnsureComponentB<ButtonReactor>();
    // After one press this reactor is marked unavailable, so the same animal can't be scored twice
    // in a round.
    buttonReactor.setUnavailableAfterPress = true;
    buttonReactor.gameObject.EnsureComponentB<RaiseStringOnButtonReact>();
    reactorPool.objects.Add(reactorTransform.gameObject);

        Sequence animalSoundSequence = reactorTransform.tMakeChildIfDoesntExist("animalSoundSequence").gameObject.EnsureComponentB<Sequence>();
        animalSoundSequence.durationInFrames = 6;
        animalSoundSequence.playOnClick = true;
        animalSoundSequence.gameObject.EnsureComponentB<BoxCollider2D>();
        // The sound sequence plays itself through its own element; with playOnClick and a collider
        // it can be clicked to replay the voice.
        animalSoundSequence.gameObject.EnsureComponentB<PlaySequenceElement>().sequenceToPlay = animalSoundSequence;

        Sequence shadowSequence = reactorTransform.tMakeChildIfDoesntExist("shadowSequence").gameObject.EnsureComponentB<Sequence>();
        shadowSequence.durationInFrames = 6;

        shadowSequence.loop = true;
        // Lists are cleared before adding so a rerun doesn't stack duplicate elements.
        shadowSequence.elementsToPlayOnPlayNoLoop.Clear();
        // The silhouette sequence is shared by every animal; each reactor's shadow sequence adds
        // the same element from it.
        shadowSequence.elementsToPlayOnPlayNoLoop.Add(
         sillhouetteSequence.gameObject.EnsureComponentB<PlaySequenceElement>()
         );

        shadowSequence.elementsToPlayOnPlayNoLoop.Add(animalSoundSequence.GetComponent<PlaySequenceElement>());


        shadowSequence.objectsToEnableOnPlay.Clear();
        // The clickable sound object is visible only while the shadow sequence runs, and is hidden
        // again when it stops.
        shadowSequence.objectsToEnableOnPlay.Add(animalSoundSequence.gameObject);

        shadowSequence.objectsToDisableOnStop.Clear();
        shadowSequence.objectsToDisableOnStop.Add(animalSoundSequence.gameObject);
        
        shadowSequence.elementsToStopOnStop.Clear();
        shadowSequence.elementsToStopOnStop.Add(
         sillhouetteSequence.gameObject.EnsureComponentB<PlaySequenceElement>()
         );

        // The shadow sequence starts when its object is enabled.
        shadowSequence.gameObject.EnsureComponentB<PlaySequenceOnEnable>();

        var shadowIsInPlaceEvent = shadowSequence.gameObject.EnsureComponentB<RaiseStringOnSequenceEnded>();
        shadowIsInPlaceEvent.str = "ShadowFadedIn";
        // The sequence loops, so only its first end raises "ShadowFadedIn"; otherwise the buttons
        // would be re-enabled on every loop.
        shadowIsInPlaceEvent.onLoopUseOnlyFirstEnd = true;
        shadowIsInPlaceEvent.sequence = shadowSequence;

        var stopSequenceOnButtonReact = shadowSequence.gameObject.EnsureComponentB<StopSequenceOnButtonReactor>();
        stopSequenceOnButtonReact.sequenceToStop = shadowSequence;
        stopSequenceOnButtonReact.buttonReactor = buttonReactor;

        // The same variable is reused for the second sequence; the shadow sequence above is
        // already fully configured.
        shadowSequence = reactorTransform.tMakeChildIfDoesntExist("shadowFadeSequence").gameObject.EnsureComponentB<Sequence>();
        shadowSequence.durationInFrames = 20;
        shadowSequence.elementsToPlayOnPlayNoLoop.Clear();
        shadowSequence.elementsToPlayOnPlayNoLoop.Add(sillhouetteFadeSequence.gameObject.EnsureComponentB<PlaySequenceElement>());
        // The animal's own sequence ending is what the RaiseStringOnSequenceEnded built in Init
        // turns into "AnimalFinished".
        shadowSequence.elementsToPlayOnPlayNoLoop.Add(animalMatch.animalSequence.gameObject.EnsureComponentB<PlaySequenceElement>());
        shadowSequence.gameObject.EnsureComponentB<PlaySequenceOnButtonReactor>().buttonReactor = buttonReactor;


        return buttonReactor;
  }

}
