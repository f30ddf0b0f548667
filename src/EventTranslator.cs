using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

// use this class to translate strings for different things
// i.e. you have a connor character, and a jack character.
// onconnor you raise a community hub string
// onconnor you raise a set of character info strings

[Serializable]
public class TranslationSet
{
    public string InEvent;

    public string OutEvent;

    public string Argument;

    public List<string> otherOutEvents = new List<string>();

    public TranslationSet(string InEvent, string OutEvent, string Argument, List<string> OutEvents)
    {
        this.InEvent = InEvent;
        this.OutEvent = OutEvent;
        this.Argument = Argument;
        otherOutEvents = OutEvents;
    }

    public TranslationSet(string InEvent, string OutEvent, string Argument)
    {
        this.InEvent = InEvent;
        this.OutEvent = OutEvent;
        this.Argument = Argument;
    }

    public TranslationSet(string InEvent, string OutEvent, List<string> OutEvents)
    {
        this.InEvent = InEvent;
        this.OutEvent = OutEvent;
        otherOutEvents = OutEvents;
    }

    public TranslationSet()
    {

    }
}

/// <summary>
/// Runs in edit mode only so the AddEvent toggle can append empty sets from the inspector.
/// </summary>
[ExecuteInEditMode]
public class EventTranslator : MonoBehaviour
{
    public bool AddEvent;

    public List<TranslationSet> eventSets = new List<TranslationSet>();


    void OnEnable()
    {
        // Subscribes only in play mode, so StringEvents is not touched while editing.
        if (Application.isPlaying)
        {
            Debug.Log("Supposed to be in play mode");
            StringEvents.instance.translatorEvent += OnTranslatorEvent;
        }
    }

    void OnDisable()
    {
        if (Application.isPlaying)
        {
            StringEvents.instance.translatorEvent -= OnTranslatorEvent;
        }
    }

    public void Update()
    {
        // Used as an inspector button: ticking it adds one empty set and clears itself.
        if(AddEvent)
        {
            eventSets.Add(new TranslationSet());
            AddEvent = false;
        }
    }

    // we have a instat event that we need to sanslate

    void OnTranslatorEvent(string str, object args)
    {
        // go through the event sets, and if matches invew event, invoke
        foreach (TranslationSet set in eventSets)
        {
            if (set.InEvent == str)
            {
                object theArguments = args;

                // if the arguments of the translation set are not blanks, use those instead
                if (!string.IsNullOrEmpty(set.Argument))
                {
                    theArguments = set.Argument;
                }

                // Re-raising without translation keeps an out event from being translated again in
                // a loop.
                StringEvents.instance.RaiseWithoutTranslation(set.OutEvent, theArguments);

                foreach (string outString in set.otherOutEvents)
                {
                    StringEvents.instance.RaiseWithoutTranslation(outString, theArguments);
                }
            }
        }
    }

    // if there exists a TransationSeht with that inevent and outevenr
    // otherwise, make one
    public TranslationSet Ensure(string InEvent, string OutEvent)
    {
        TranslationSet returnWhat = null;
        foreach (TranslationSet set in eventSets)
        {
            // Matches on the in-event only; the out event is merged into the first matching set.
            if (set.InEvent == InEvent)
            {
                returnWhat = set;
                EnsureOutEvent(returnWhat, OutEvent);
                break;
            }
        }

        if (returnWhat == null)
        {
            returnWhat = new TranslationSet();
            returnWhat.InEvent = InEvent;
            returnWhat.OutEvent = OutEvent;
            eventSets.Add(returnWhat);
        }

        return returnWhat;
    }

    // if the out event does not exist in our set, then add it
    private void EnsureOutEvent(TranslationSet set, string OutEvent)
    {
        if(set.OutEvent != OutEvent && !set.otherOutEvents.Contains(OutEvent))
        {
            // Only an empty string counts as free; a null OutEvent gets added to the extra list
            // instead.
            if(set.OutEvent == string.Empty)
            {
                set.OutEvent = OutEvent;
            }
            else
            {
                set.otherOutEvents.Add(OutEvent);
            }
        }
    }

    // creates a Translation set entry with 1 invent string and multiple out strings
    // no point in trying to group in different strings, they are just single instnaces so must be made anyway
    public TranslationSet Ensure(string InEvent, string OutEvent, string Argument)
    {
        TranslationSet returnWhat = null;
        foreach (TranslationSet set in eventSets)
        {
            // if cards[0] and there is already a mouthed card [0] Translation, just fuse the shit together.
            if (set.InEvent == InEvent && set.OutEvent == OutEvent && set.Argument == Argument)
            {
                returnWhat = set;
                break;
            }
        }

        if (returnWhat == null)
        {
            returnWhat = new TranslationSet();
            returnWhat.InEvent = InEvent;
            returnWhat.OutEvent = OutEvent;
            returnWhat.Argument = Argument;
            eventSets.Add(returnWhat);
        }


        return returnWhat;
    }
}
