/*
 * Defines the worlds that path planning runs on. IPlanningWorld exposes nodes by integer index,
 * with neighbours, heuristic and step costs, and blocking. IPathTerrain adds mapping between
 * positions and node indices, bounds and height queries, and the portal end points used to smooth
 * a rough path.
 */
using UnityEngine;
using SimpleAI.Planning;

namespace SimpleAI.Navigation
{
    #region INTERFACES

    public interface INavTarget
    {
        Vector3 GetNavTargetPosition();
    }

    #endregion

    #region INTERFACES

    public interface IPathTerrain : IPlanningWorld
    {
        int GetPathNodeIndex(Vector3 pos);

        Vector3 GetPathNodePos(int index);

        void ComputePortalsForPathSmoothing(Vector3[] roughPath, 
                                            out Vector3[] aPortalLeftEndPts, 
                                            out Vector3[] aPortalRightEndPts);

        bool IsInBounds(Vector3 position);
        Vector3 GetValidPathFloorPos(Vector3 position);
        float GetTerrainHeight(Vector3 position);
    }

    public interface IPlanningWorld
    {
        /// <summary>
        /// The array is passed by ref, so an implementation may replace the caller's array rather
        /// than only fill it.
        /// </summary>
        int GetNeighbors(int index, ref int[] neighbors);
        int GetNumNodes();
        float GetHCost(int startNodeIndex, int destNodeIndex);
        float GetGCost(int startNodeIndex, int destNodeIndex);
        bool IsNodeBlocked(int index);
    }

    #endregion
}
