namespace GameBasics
{
    /// <summary>
    /// What an AI sense found.
    /// </summary>
    public enum entityType
    {
        nothing,
        player,
    }
}
