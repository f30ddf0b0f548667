using UnityEngine;

/// <summary>
/// Moves to another page through a GoToPage on the same object.
/// </summary>
public class GoToPageElement : Element
{
    private GoToPage page;

    void OnEnable()
    {
        page = GetComponent<GoToPage>();
    }

    public override void Play()
    {
        page.Transfer();
    }
}
