/*
 * Exercises EventTranslator: on enable it adds a set mapping the in-event Connor to the out-event
 * Wendy, with Jack as an extra out-event, and listens for both. Start raises Connor, and each
 * handler logs when its event arrives.
 */
using UnityEngine;

[RequireComponent(typeof(EventTranslator))]
public class EventsTranslatorTest : MonoBehaviour
{
    EventTranslator trans;

	void OnEnable()
    {
        trans = GetComponent<EventTranslator>();
        // translate Connor to Jack and Wendy
        System.Collections.Generic.List<string> wendy = new System.Collections.Generic.List<string>();
        wendy.Add("Jack");
        trans.eventSets.Add(new TranslationSet("Connor", "Wendy", wendy));

        StringEvents.instance.AddListener("Jack", OnJackEvent);
        StringEvents.instance.AddListener("Wendy", OnWendyEvent);
    }

    void Start()
    {
        StringEvents.instance.Raise("Connor", null);
    }

    void OnJackEvent(object args)
    {
        Debug.Log("Successfully translated Connor into Jack");
    }

    void OnWendyEvent(object args)
    {
        Debug.Log("Successfully translated Connor into Wendy");
    }

    void OnDisable()
    {
        // Pairs with the AddListener calls in OnEnable.
        StringEvents.instance.RemoveListener("Jack", OnJackEvent);
        StringEvents.instance.RemoveListener("Wendy", OnWendyEvent);
    }
}
