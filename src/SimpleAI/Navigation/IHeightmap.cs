using UnityEngine;

namespace SimpleAI.Navigation
{
    #region INTERFACES

    /// <summary>
    /// Terrain height field interface
    /// </summary>
    public interface IHeightmap
    {
        /// <summary>
        /// Gives the terrain height at the given position.
        /// </summary>
        float SampleHeight(Vector3 position);
    }

    #endregion
}
