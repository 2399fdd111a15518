/*
 * Defines the contract between a path-finding requester and its request: the agent reports its
 * foot position and is called back on success or failure, while the query returns the result as
 * nodes or terrain points, along with its completion state.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleAI.Planning;

namespace SimpleAI.Navigation
{
    #region INTERFACES

    public interface IPathAgent
    {
        /// <summary>
        /// Returns the world position of the agent's feet.
        /// </summary>
        Vector3 GetPathAgentFootPos();

        void OnPathAgentRequestSucceeded(IPathRequestQuery request);

        void OnPathAgentRequestFailed();
    }

    public interface IPathRequestQuery
    {
        LinkedList<Node> GetSolutionPath();
        Vector3[] GetSolutionPath(IPathTerrain world);
        Vector3 GetStartPos();
        Vector3 GetGoalPos();
        IPathAgent GetPathAgent();
        bool HasCompleted();
        bool HasSuccessfullyCompleted();
        bool HasFailed();
    }

    #endregion
}
