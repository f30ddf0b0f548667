/*
 * Collects gameplay analytics in one lazily created shared instance and publishes each event as a
 * string-keyed dictionary on a UniRx Subject that outside code subscribes to. Trigger hits and
 * narration interactions build up in private counters between page turns. PageTurn is the flush
 * point: it records the page name, publishes the page event, then emits and clears the trigger
 * tally and the narration tally, in that order. The other static methods either publish a one-off
 * event at once or only bump a counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class AnalyticsEvents
{


    

    /// <summary>
    /// Backing field for instance; it stays null until the first access creates it.
    /// </summary>
    private static AnalyticsEvents _inst;

    private string pageName;

    /// <summary>
    /// Per-page narration counters: Narration publishes and zeroes the three ints, NarrationStopped
    /// sets the flag, and the next trigger hit clears it.
    /// </summary>
    private int totalPlays;
    private int totalPreNarrationInterractions;
    private int totalPostNarrationInterractions;
    private bool narrationStopped;

    public Subject<IDictionary<string, object>> pageTurn = new Subject<IDictionary<string, object>>();

    public Subject<IDictionary<string, object>> triggerCompleteness = new Subject<IDictionary<string, object>>();

    /// <summary>
    /// Hit count per trigger name since the last page turn; the number of distinct keys drives the
    /// hit ratio in SendTriggers.
    /// </summary>
    Dictionary<string, int> triggerCount = new Dictionary<string, int>();


    /// <summary>
    /// Last trigger total passed to TriggerCompleteness; it is reset to 1 after each flush, so the
    /// division in SendTriggers has a non-zero default.
    /// </summary>
    int tirggersInScene = 1;



    public Subject<IDictionary<string, object>> buttonHit = new Subject<IDictionary<string, object>>();

    public Subject<IDictionary<string, object>> pageExit = new Subject<IDictionary<string, object>>();


    public Subject<IDictionary<string, object>> narration = new Subject<IDictionary<string, object>>();

    public Subject<IDictionary<string, object>> gameWin = new Subject<IDictionary<string, object>>(); 

    public Subject<IDictionary<string, object>> purchaseStart = new Subject<IDictionary<string, object>>();

    public Subject<IDictionary<string, object>> fbShare = new Subject<IDictionary<string, object>>();



    public static AnalyticsEvents instance
    {
        get
        {
            // Lazy creation means every static method below shares the same state without any
            // setup call.
            if (_inst == null)
            {
                _inst = new AnalyticsEvents();
            }
            return _inst;
        }
    }


    /// <summary>
    /// Called when the page loadeds i.e new scene is active
    /// </summary>
    /// <param name="pageName"></param>
    /// <param name="language"></param>
    /// <param name="timeOnPage"></param>
    /// <param name="pageType"></param>
    public static void PageTurn(string pageName, string language, float timeOnPage, string pageType)
    {

        // Stored before SendTriggers runs, so the trigger event is tagged with the page name just
        // passed in.
        instance.pageName = pageName;

        IDictionary<string, object> dict = new Dictionary<string, object>()
        {
            {"page", pageName},
            {"language", language},
            {"time on page", timeOnPage },
            {"page type", pageType }
        };

        instance.pageTurn.OnNext(dict);

        // Must come after the pageTurn event and before Narration; both calls clear their
        // counters, so anything recorded after this point counts toward the next page.
        SendTriggers();
        
        Narration(pageName);


    }


    /// <summary>
    /// Called whenever a trigger in the scene is hit
    /// </summary>
    /// <param name="triggersInScene"></param>
    /// <param name="triggerNameHit"></param>
    public static void TriggerCompleteness(int triggersInScene, string triggerNameHit)
    {

        // Repeated hits on one name raise its count but not the number of distinct keys used for
        // the hit ratio.
        if (instance.triggerCount.ContainsKey(triggerNameHit))
        {
            instance.triggerCount[triggerNameHit]++;
        } else
        {
            instance.triggerCount.Add(triggerNameHit, 1);
        }


        instance.tirggersInScene = triggersInScene;


        // For Narration
        if (instance.narrationStopped)
        {
            instance.totalPreNarrationInterractions++;
        } else
        {
            instance.totalPostNarrationInterractions++;
        }

        instance.narrationStopped = false;



    }

    private static void SendTriggers()
    {


        float hitPercentage;

        // Zero or negative totals report 100 instead of dividing.
        if (instance.tirggersInScene < 1)
        {
            hitPercentage = 100;
        } else
        {
            // Ratio of distinct trigger names hit to the reported total, e.g. 3 names over 4
            // triggers gives 0.75.
            hitPercentage = (float) instance.triggerCount.Count / instance.tirggersInScene;
        }

        IDictionary<string, object> dict = new Dictionary<string, object>()
        {
            {"triggers in scene", instance.tirggersInScene },
            {"hit Percent", hitPercentage},
            {"in scene", instance.pageName }
        };

        // Trigger names become extra keys, and Add throws if a name matches one of the three fixed
        // keys.
        foreach (KeyValuePair<string, int> item in instance.triggerCount)
        {
            dict.Add(item.Key, item.Value);
        }

        instance.triggerCompleteness.OnNext(dict);

        // Clearing here starts the next page's tally from empty.
        instance.triggerCount.Clear();

        instance.tirggersInScene = 1;


    }



    public static void ButtonHit(string btnName, string menuPage)
    {


        instance.buttonHit.OnNext(new Dictionary<string, object>()
        {
            {"button name", btnName },
            {"menu page", menuPage }
        });


    }


    public static void PageExit(string pageName, string pageType, float timeOnPage)
    {


        instance.pageExit.OnNext(new Dictionary<string, object>()
        {
            {"page name", pageName },
            {"page type", pageType},
            {"time on page", timeOnPage }
        });

    }



    public static void Narration(string pageName)
    {

        IDictionary<string, object> dict = new Dictionary<string, object>()
        {
            {"page name", pageName },
            {"pre", instance.totalPreNarrationInterractions},
            {"post", instance.totalPostNarrationInterractions},
            {"Times Played", instance.totalPlays }
        };


        instance.narration.OnNext(dict);

        // Zeroed after publishing, so each narration event covers one page only.
        instance.totalPlays = 0;
        instance.totalPreNarrationInterractions = 0;
        instance.totalPostNarrationInterractions = 0;

    }

    public static void NarrationReplay()
    {
        // Counted until the next Narration call publishes it as Times Played.
        instance.totalPlays++;
    }


    public static void NarrationStopped()
    {
        instance.narrationStopped = true;
    }


    public static void GameWin(string pageName)
    {

        instance.gameWin.OnNext(new Dictionary<string, object>()
        {
            {"page name", pageName }
        });

    }



    public static void PurchaseStart()
    {
        instance.purchaseStart.OnNext(new Dictionary<string, object>()
        {
            { "Item Purchased", "com.example.aladdinupgrade.a"}
        });
    }


    public static void FBShare()
    {
       // Publishes an empty dictionary, so subscribers learn only that the event happened.
       instance.fbShare.OnNext(new Dictionary<string, object>());


    }



}
