namespace alnerel
{
    /// <summary>
    /// What LaberinthManager does when the player walks into an Obstacle.
    /// </summary>
    public enum ObstacleType { StartOver, Rock, Victory }
}
