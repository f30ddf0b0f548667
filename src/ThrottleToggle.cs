using UnityEngine;

/// <summary>
/// Lets one action through, then holds the next ones back until wait seconds of Update calls have
/// passed. Reading value as true uses up the turn.
/// </summary>
public class ThrottleToggle
{
    float wait;
    float elapsed;
    bool ready = true;

    public ThrottleToggle(float wait)
    {
        this.wait = wait;
    }

    public void Update()
    {
        if (ready)
            return;
        elapsed += Time.deltaTime;
        if (elapsed >= wait)
            ready = true;
    }

    public bool value
    {
        get
        {
            if (!ready)
                return false;
            ready = false;
            elapsed = 0;
            return true;
        }
    }
}
