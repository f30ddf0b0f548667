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
            // With no target set, the component toggles its own object; disabling itself also
            // drops its subscriptions through OnDisable.
            objectToEnable = gameObject;
        }
    }

    void OnEnable()
    {
        pack.Add(enableString, EnableOther);
        pack.Add(disableString, DisableOther);
    }

    void OnDisable()
    {
        // Clearing on disable stops events from reaching a disabled component.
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
