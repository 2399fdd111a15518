/// <summary>
/// Cube family of a MapCubeInfor marker; AutoCubeConfig.GetCubePre picks the prefab from the
/// matching list (Floor: planeCube, Line: planeLine, Wall: wall).
/// </summary>
public enum AutoCubeType
{
    Floor,
    Line,
    Wall,
}
