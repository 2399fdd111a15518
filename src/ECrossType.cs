/// <summary>
/// Open sides of a path cell as bits, the same bits as AlbeVex.AutoCross: up is the +width row,
/// left the -1 column, down the -width row, right the +1 column.
/// </summary>
public enum ECrossType
{
    UpSide = 1,
    LeftSide = 2,
    DownSide = 4,
    RightSide = 8,
}
