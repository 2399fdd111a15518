using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Cube palette of one map group (prefab prefeb/map/AutoCubeConfig/AutoCubeConfig_&lt;group&gt;):
    /// floor, wall and fence cubes, the mini-game room pieces and their effects.
    /// </summary>
    public class AutoCubeConfig : MonoBehaviour
    {
        /// <summary>Floor cubes.</summary>
        public GameObject[] planeCube;
        /// <summary>Floor cubes of the road lines.</summary>
        public GameObject[] planeLine;
        /// <summary>Wall cubes.</summary>
        public GameObject[] wall;
        /// <summary>Fence pieces: 0 straight, 1 outer corner, 2 inner corner.</summary>
        public GameObject[] enclosLine;
        /// <summary>Outer fence cube of the map.</summary>
        public GameObject Enclos;
        /// <summary>Empty cell; carries a BoxCollider, so it also serves as an air wall.</summary>
        public GameObject empty;
        public GameObject breakCube;
        public GameObject picPlanCube;
        public GameObject perpleConer;
        public GameObject yellowConer;
        public GameObject endEffect;
        public GameObject[] lotteryEffList;
        public GameObject pushCube;
        public GameObject pushEndEffect;
        public GameObject resetCube;
        public GameObject rouletteCube;
        public GameObject shopCube;
        public GameObject shopLight;

        /// <summary>
        /// The cube prefab of a map marker: index into the list of its AutoCubeType.
        /// </summary>
        public GameObject GetCubePre(int cubeType, int index)
        {
            switch ((AutoCubeType)cubeType)
            {
                case AutoCubeType.Line:
                    return planeLine[index];
                case AutoCubeType.Wall:
                    return wall[index];
                default:
                    return planeCube[index];
            }
        }
    }
}
