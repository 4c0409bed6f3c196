// Spawn end point directions, named as the episode start compares them with LocationEntrance.DirectionSpawn:
// a player spawned at a "Back" entrance faces left.
public static class SpawnEndP
{
    public static class DirectionSpawnE
    {
        public const LocationEntrance.DirectionE Back = LocationEntrance.DirectionE.Left;
    }
}
