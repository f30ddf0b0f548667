/*
 * Plays a frame-based timeline. Update advances a float counter at frameRate frames per second.
 * Whenever the whole frame changes, it plays each SequenceEvent element whose frame was just
 * crossed, and once durationInFrames is passed it ends, loops or repeats. Play resets the counter
 * and applies the on-play lists. Stop raises the stop delegate, applies the on-stop lists, may
 * enable or play other, and runs actionOnStop. An optional SequenceMutex is told of each start and
 * stop, and an idle sequence holds off while its group plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Invert.Data;
using UniRx;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using UnityEngine.UI;
using UnityEngine;


[ExecuteInEditMode]
public class Sequence : MonoBehaviour
{
	/// <summary>
	/// Frames per second, used both for the counter in Update and for the conversion to seconds;
	/// e.g. 12 frames at 6 fps last 2 seconds.
	/// </summary>
	public float frameRate = 6;
	/// <summary>
	/// A pass ends once the whole-frame counter goes past this, and CheckBounds logs events set
	/// beyond it.
	/// </summary>
	public int durationInFrames;

	SequenceMutex mutex;
	[NonSerialized]
	public SequenceMutex mutexForWhichImIdle;
	//************************
	// Behaviours
	//************************
	public bool playOnClick;
	public bool stopAllOnSecondClick;
	public bool playOnPageStart;
	public bool playOnReEnable;
	public bool runWhileDisabled;
	public bool playOnEnable;
	public bool loop;
	/// <summary>
	/// Without loop, the pass restarts timesToLoop more times; e.g. timesToLoop 2 gives three
	/// passes, as timesLooped goes 0, 1, 2 and the third end finds 2 not below 2.
	/// </summary>
	public bool loopTimes;
	public int timesToLoop;
	int timesLooped;

	//MENU EVENTS DELEGATES
	public EventDelegate OnSequenceEnded;
	public EventDelegate OnSequenceEndedFirstLoop;
	public EventDelegate OnSequenceStopped;

	[NonSerialized]
	public bool Inert;
	private bool isPlaying;
	public bool stopOnMenu;
	public int localFrame;

	public bool enableOtherOnFinished;
	public bool playOtherOnFinished;
	public bool playOtherOnClick;
	private bool waitingForFrameToPlayOtherOnClick;
	public int frameToPlayOtherOnOnClick = -1;
	public Sequence other;
	public bool deactivateOnPlayOther;
	public bool IsPlaying
	{
		get { return isPlaying; }
	}
	public Action actionOnStop;
	/// <summary>
	/// In play mode Update clears this and calls Play, and the testing flag it sets keeps Stop from
	/// applying the on-stop enable and disable lists.
	/// </summary>
	public bool testPlaySequence;
	bool testing;

	//************************
	// Events
	//************************
	public List<SequenceEvent> sequenceEvents = new List<SequenceEvent>(2);

	public List<GameObject> objectsToEnableOnPlay = new List<GameObject>();
	public List<GameObject> objectsToDisableOnPlay = new List<GameObject>();
	public List<GameObject> objectsToEnableOnStop = new List<GameObject>();
	public List<GameObject> objectsToDisableOnStop = new List<GameObject>();
	public List<Element> elementsToStopOnPlay = new List<Element>();
	public List<Element> elementsToStopOnStop = new List<Element>();
	public List<Element> elementsToPlayOnPlayNoLoop = new List<Element>();

	//************************
	// privates
	//************************
	public bool PlayExactlyOnce;
	bool enabledOnce;
	bool hasPlayed;

	float currentFrameFloat = 1;
	int currentFrame = 1;
	/// <summary>
	/// This is -1 before the first play and after each Stop, so on the first update after Play the
	/// counter, still 0, differs from it and frame-0 events fire.
	/// </summary>
	int lastFrame = -1;
	public float lenghtSeconds
	{
		get
		{
			return this.lenghtInSecconds;
		}
	}
	public float lenghtInSecconds
	{
		get
		{
			if(durationInFrames == 0)
			{
				return 0;
			}
			return durationInFrames / frameRate;
		}
	}

	public AudioClip addAudioClip;
	public Element addElement;

	private void Awake()
	{
		CheckBounds();
		if(Application.isPlaying)
		{
			MenuEvents.instance.showMenu.Subscribe(l =>
			{
				this.OnMenuEntered();
			}).DisposeWith(this.gameObject);
			PageEvents.instance.pageTurn.Subscribe(_ =>
			{
				isPlaying = false;
			}).DisposeWith(this.gameObject);
		}
	}

	public void Hide()
	{
		sequenceEvents.ForEach(elm =>
		{
			elm.elementToPlay.Stop();
			elm.elementToPlay.gameObject.SetActive(false);
		});
	}
	public void SetMutex(SequenceMutex mutex)
	{
		this.mutex = mutex;
	}

	void OnMenuEntered()
	{
		if(stopOnMenu)
		{
			Stop();
		}
	}

	void Update()
	{
		if(Application.isPlaying)
		{
			if(testPlaySequence)
			{
				testPlaySequence = false;
				testing = true;
				Play();
			}
		}



		// Runs in the editor too: an assigned clip becomes an Sfx sound element named from
		// GetBaseName and is added as a frame-0 event, and the field is cleared so it is handled
		// once.
		if(addAudioClip != null)
		{
			var child = SoundAdder.MakeSoundElementWithName(GetBaseName(),addAudioClip, this.transform.GetLastParent().tMakeChildIfDoesntExist("Sounds"));
			child.GetComponent<SoundElement>().soundType = SoundType.Sfx;
			sequenceEvents.Add(new SequenceEvent(child.GetComponent<SoundElement>(),0));
			addAudioClip = null;
		}

		if(addElement != null)
		{
			sequenceEvents.Add(new SequenceEvent(addElement,0));
			addElement = null;
		}

		if(isPlaying)
		{
			// At frameRate 6 and 60 updates a second the float grows by about 0.1 per update, so
			// the whole frame changes about every tenth update.
			currentFrameFloat += frameRate * Time.deltaTime;

			currentFrame = (int)currentFrameFloat;

			localFrame = currentFrame;

			if(waitingForFrameToPlayOtherOnClick)
			{
				if(currentFrame == frameToPlayOtherOnOnClick)
				{
					waitingForFrameToPlayOtherOnClick = false;
					PlayOther();
				}
			}

			if(currentFrame != lastFrame)
			{
				triggerEvents();
			}

			lastFrame = currentFrame;

			// With 12 frames the pass ends when the counter reaches 13. lastFrame already holds
			// 13, so a restart to 1 makes triggerEvents take its wrapped branch.
			if(currentFrame > durationInFrames)
			{
				//MENU EVENTS DELEGATES
				OnSequenceEnded.Raise();

				if(timesLooped == 0)
				{
					OnSequenceEndedFirstLoop.Raise();
				}
				if(loop)
				{
					currentFrame = 1;
					currentFrameFloat = 1;

					timesLooped ++;

					return;
				}

				if(loopTimes)
				{
					if(timesLooped < timesToLoop)
					{
						currentFrame = 1;
						currentFrameFloat = 1;
						
						timesLooped ++;
					}
					else
					{
						timesLooped = 0;
						Stop();
						return;
					}
				}
				else
				{
					Stop();
					return;
				}


			}

		}
	}

	/// <summary>
	/// Fires events whose frame lies in (lastFrame, currentFrame], or after a wrap below lastFrame
	/// any frame up to currentFrame; e.g. 3 to 5 fires frames 4 and 5, and 13 to 1 fires frames 0
	/// and 1. otherFramesToPlayOn is tried only when the main frame did not fire, and each match
	/// plays the element again.
	/// </summary>
	protected virtual void triggerEvents()
	{
		foreach (var sequenceEvent in sequenceEvents)
		{
			if(sequenceEvent.frameToPlayOn > lastFrame && sequenceEvent.frameToPlayOn <= currentFrame)
			{
				playSequenceEventElement(sequenceEvent);
			}
			else
			if(sequenceEvent.frameToPlayOn <= currentFrame && currentFrame < lastFrame)
			{
				playSequenceEventElement(sequenceEvent);
			}
			else
			{
				foreach (var other in sequenceEvent.otherFramesToPlayOn)
				{
					if(other > lastFrame && other <= currentFrame)
					{
						playSequenceEventElement(sequenceEvent);
					}
					else
					if(other <= currentFrame && currentFrame < lastFrame)
					{
						playSequenceEventElement(sequenceEvent);
					}
				}
			}
		}
	}

	private void CheckBounds()
	{
		foreach (var sequenceEvent in sequenceEvents)
		{
			if (sequenceEvent.frameToPlayOn > durationInFrames)
			{
				Debug.LogError("Sequence " + this.gameObject.name + " has elements to play beyond its duration");
			}
		}
	}

	private void playSequenceEventElement(SequenceEvent sequenceEvent)
	{
		sequenceEvent.elementToPlay.Play();
	}

	/// <summary>
	/// Guards run in order. First the once-only check, then the group check, which refuses while a
	/// sequence is recorded and onlyIdleIsAffected is false and otherwise registers this one and
	/// stops the idle one, then the idle check. After that the lists are applied and the counter
	/// reset.
	/// </summary>
	public void Play()
	{
		if (PlayExactlyOnce && hasPlayed)
		{
			return;
		}
		hasPlayed = true;
		if(mutex != null)
		{
			if (mutex.SequenceCurrentlyPlaying != null && !mutex.onlyIdleIsAffected)
			{
				return;
			}
			mutex.IAmPlaying(this);
		}

		if(mutexForWhichImIdle != null)
		{
			if(mutexForWhichImIdle.SequenceCurrentlyPlaying != null)
			{
				return;
			}
		}
		
		foreach (var o in objectsToEnableOnPlay)
		{
			o.SetActive(true);
		}

		foreach (var o in objectsToEnableOnPlay)
		{
			o.SetActive(true);
		}

		foreach (var o in objectsToDisableOnPlay)
		{
			o.SetActive(false);
		}

		foreach (var element in elementsToStopOnPlay)
		{
			if (element == null)
			{
				print(element);
			}
			else
			{
				element.Stop();
			}
		}



		foreach (var element in elementsToPlayOnPlayNoLoop)
		{
			element.Play();
		}
		
		isPlaying = true;
		currentFrame = 0;
		currentFrameFloat = 0;

		waitingForFrameToPlayOtherOnClick = false;
		timesLooped = 0;
	}

	/// <summary>
	/// Raises OnSequenceStopped and releases the mutex even when not playing. Steps run in this
	/// order: on-stop lists unless testing, state cleared, other enabled or played,
	/// elementsToStopOnStop stopped, actionOnStop last.
	/// </summary>
	public void Stop()
	{
		//MENU EVENTS DELEGATES
		OnSequenceStopped.Raise();
		if(mutex != null)
		{
			mutex.IHaveStopped(this);
		}

		if (!testing)
		{
			foreach (var o in objectsToEnableOnStop)
			{
				o.SetActive(true);
			}
			foreach (var o in objectsToDisableOnStop)
			{
				o.SetActive(false);
			}
		}


		isPlaying = false;
		lastFrame = -1;

		if(enableOtherOnFinished)
		{
			EnableOther();
		}
		if(playOtherOnFinished)
		{
			PlayOther();
		}


		foreach (var e in elementsToStopOnStop)
		{
			e.Stop();
		}

		if (actionOnStop != null)
		{
			actionOnStop();
		}
	}

	/// <summary>
	/// Used by OnDisable: releases the mutex and clears state without delegates, stop lists or
	/// other.
	/// </summary>
	void SimpleStop()
	{
		if(mutex != null)
		{
			mutex.IHaveStopped(this);
		}
		isPlaying = false;
		lastFrame = -1;
	}


	public void StopAll()
	{
		Stop();
		foreach (var element in sequenceEvents)
		{
			if (element == null)
			{
				continue;
			}
			if(element.elementToPlay == null)
			{
				continue;
			}
			element.elementToPlay.Stop();
		}
	}


	void EnableOther()
	{
		if(deactivateOnPlayOther)
		{
			this.gameObject.SetActive(false);
		}
		other.gameObject.SetActive(true);
	}
	/// <summary>
	/// If other was inactive, activating it runs its OnEnable, which may already call Play before
	/// the explicit Play here restarts it.
	/// </summary>
	void PlayOther()
	{
		if(deactivateOnPlayOther)
		{
			this.gameObject.SetActive(false);
		}
		other.gameObject.SetActive(true);
		other.Play();
	}

	public void ReEnable()
	{
		this.gameObject.SetActive(true);
		if(playOnReEnable)
		{
			Play();
		}
	}

	/// <summary>
	/// playOnReEnable plays only from the second enable on, while playOnEnable plays on every
	/// enable, the first included.
	/// </summary>
	void OnEnable()
	{
		Events.instance.AddListener<PageStartEvent>(OnPageStart);
		
		if(enabledOnce && playOnReEnable)
		{
			Play();
		}
		enabledOnce = true;
		
		if(playOnEnable)
		{
			Play();
		}

	}

	private void OnDisable()
    {
        Events.instance.RemoveListener<PageStartEvent>(OnPageStart);

        SimpleStop();
    }

	private void OnPageStart(PageStartEvent e)
	{
		if(playOnPageStart)
		{
			if(!isPlaying)
			{
				Debug.Log("Playing on page start"+this.gameObject.name);
				Play();
			}
		}
	}

	/// <summary>
	/// playOtherOnClick wins over playOnClick. With a frame set that is not the current one the
	/// click waits for it, otherwise other plays now. playOnClick ignores clicks while playing.
	/// </summary>
	public void OnMouseDown()
	{
		if(playOtherOnClick)
		{
			if(frameToPlayOtherOnOnClick != -1 && frameToPlayOtherOnOnClick != currentFrame)
			{
				waitingForFrameToPlayOtherOnClick = true;
			}
			else
			{
				PlayOther();
			}
		}
		else if(playOnClick)
		{
			if(isPlaying)
			{
				return;
			}
			Play();

            InteractRegister.Hit(this.gameObject.name);
        }
	}



	public void AddElement(Element element, int frame)
	{
		sequenceEvents.Add(new SequenceEvent(element, frame));
	}


	public float GetLengthInSeconds()
	{
		return durationInFrames/frameRate;
	}

	public PlaySequenceElement EnsurePlaySequenceElement()
	{
		var e = GetComponent<PlaySequenceElement>();
		if (e == null || e.sequenceToPlay != this)
		{
		    e = this.gameObject.AddComponent<PlaySequenceElement>();
		    e.sequenceToPlay = this;
		}
		return e;
	}

	public static Sequence CreateNew(string name)
	{
		return new GameObject(name).AddComponent<Sequence>();
	}

	public static Sequence CreateNewWithElement(string name, AfterEffectAnimation anim, int startFrame, int endFrame)
	{
		var element = AfterEffectElement.CreateNew("element", anim, startFrame, endFrame);


		var seq = CreateNewFromElement(element);
		seq.name = name;
		
		element.transform.parent = seq.transform;
		
		return seq;
	}

	/// <summary>
	/// The duration is the element's plus 2 frames; e.g. 30 frames give 32.
	/// </summary>
	public static Sequence CreateNewFromElement(AfterEffectElement element)
	{
		var seq = new GameObject(element.name+"SEQ").AddComponent<Sequence>();	
		
		seq.AddElement(element,0);
		
		seq.durationInFrames = element.GetDuration() + 2;

		return seq;
	}

	/// <summary>
	/// Uses a fixed 6 frames per second; e.g. 2.6 s gives 15.6, truncated to 15. The out element
	/// goes at the last frame only while the event list is empty.
	/// </summary>
	public static Sequence CreateNewStringSequence(string name, string inString, string outString, float duration, Transform parent)
	{

		var seq = parent.tMakeChildIfDoesntExist(name).gameObject.EnsureComponentB<Sequence>();
		
		seq.durationInFrames = (int)(6 * duration);
		
		var playString = seq.gameObject.EnsureComponentB<PlaySequenceOnString>();
		playString.str = inString;
		playString.sequenceToPlay = seq;
		
		
		var outElement = seq.gameObject.EnsureComponentB<RaiseStringElement>();
		outElement.str = outString;
		
		if (seq.sequenceEvents.Count == 0)
		{
			seq.AddElement(outElement,seq.durationInFrames);
		}


		return seq;
	}



	public void MakePlayOnClick()
	{
		playOnClick = true;
		if(this.GetComponent<BoxCollider2D>() == null)
			this.gameObject.AddComponent<BoxCollider2D>();
	}

	string GetBaseName() // removes the sequence indication of SEQ from the sequence name
	{
		// Keeps the text before the first "SEQ", e.g. "DoorSEQ" gives "Door"; a name without it is
		// kept whole.
		int index = name.IndexOf("SEQ");
		string s = index >= 0 ? name.Substring(0, index) : name;
		return s;
	}
}
