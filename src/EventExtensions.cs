/// <summary>
/// Lets EventDelegate handlers be invoked without a null check at each call; a null handler is
/// skipped.
/// </summary>
public static class EventExtensions
{
    public static void Raise(this EventDelegate handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    public static void Raise<T>(this EventDelegate<T> handler, T args) 
    {
        if (handler != null)
        {
            handler(args);
        }
    }
}
