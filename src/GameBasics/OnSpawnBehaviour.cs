namespace GameBasics
{
    /// <summary>
    /// A hook that AvailableToSpawn runs when its object is spawned and despawned.
    /// </summary>
    public interface OnSpawnBehaviour
    {
        void OnSpawned();
        void OnDespawned();
    }
}
