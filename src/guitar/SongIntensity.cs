namespace guitar
{
    /// <summary>
    /// How lively a song is; MusicManager plays the matching animation while it runs.
    /// </summary>
    public enum SongIntensity
    {
        slow,
        medium,
        fast
    }
}
