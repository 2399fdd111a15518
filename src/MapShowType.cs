/// <summary>
/// Shape of the wave in which a map's cubes appear or vanish (ShowPoint.GetDelay).
/// </summary>
public enum MapShowType
{
    Direct,
    RoundBig,
    RoundSmall,
    BlockBig,
    BlockSmall,
    Line,
}
