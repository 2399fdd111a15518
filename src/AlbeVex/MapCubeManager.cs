using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// Keeps the map cubes under this object by instance id, so effects that only see a collider
    /// can move the cube behind it.
    /// </summary>
    public class MapCubeManager : MonoBehaviour
    {
        private Dictionary<int, Cube> m_cubeList = new Dictionary<int, Cube>();

        void Awake()
        {
            m_cubeList.Clear();
            Cube[] cubes = GetComponentsInChildren<Cube>(true);
            for (int i = 0; i < cubes.Length; i++)
            {
                m_cubeList[cubes[i].gameObject.GetInstanceID()] = cubes[i];
            }
        }

        public void CubeMove(int id, AnimationCurve movecurve, Vector3 movedir, float totime, float len)
        {
            Cube cube;
            if (m_cubeList.TryGetValue(id, out cube) && cube != null)
            {
                cube.CubeMove(movecurve, movedir, totime, len);
            }
        }

        public void HideAllCube()
        {
            foreach (var item in m_cubeList)
            {
                if (item.Value != null)
                {
                    item.Value.gameObject.SetActive(false);
                }
            }
        }
    }
}
