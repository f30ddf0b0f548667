using Invert.Events;

using UnityEngine;

public class EnableObjectOnString : MonoBehaviour
{
    // enable on string to this stuff
    public string enableString;
    public string disableString;

    public GameObject objectToEnable;

    SubscriptionPack pack;

	void Awake()
    {
        pack = new SubscriptionPack();
        if(!objectToEnable)
        {
            // With no target set, the component toggles its own object, and keeps listening while
            // it is off so the enable string can bring it back.
            objectToEnable = gameObject;
        }
    }

    void OnEnable()
    {
        pack.Clear();
        pack.Add(enableString, EnableOther);
        pack.Add(disableString, DisableOther);
    }

    void OnDisable()
    {
        // Clearing on disable stops events from reaching a disabled component, unless it has
        // switched its own object off and waits for the enable string.
        if (objectToEnable != gameObject || gameObject.activeSelf)
            pack.Clear();
    }

    void OnDestroy()
    {
        pack.Clear();
    }

    public void EnableOther(object args)
    {
        objectToEnable.SetActive(true);
    }

    public void DisableOther(object args)
    {
        objectToEnable.SetActive(false);
    }
}
