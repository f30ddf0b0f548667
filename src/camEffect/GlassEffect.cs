namespace camEffect
{
    /// <summary>
    /// Glass-crack amounts for the camera filter (each up to 128), and how long until they revert.
    /// </summary>
    public class GlassEffect
    {
        public float Broken_Small;
        public float Broken_Medium;
        public float Broken_High;
        public float Broken_Big;
        public float TimeToRevert;
    }
}
