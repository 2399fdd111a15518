namespace SimpleAI.Planning
{
    /// <summary>
    /// One step of a planned path: the index of the terrain node it stands on (see IPathTerrain).
    /// </summary>
    public class Node
    {
        public int Index;

        public Node(int index)
        {
            Index = index;
        }
    }
}
