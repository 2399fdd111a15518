/*
 * Holds a map cube's type, index and prefab; OnDrawGizmos fetches a MapModule from the grandparent
 * transform and reads its drawGizmos flag.
 */
using UnityEngine;

public class MapCubeInfor : MonoBehaviour
{
    public AutoCubeType cubeType;
    public int index;
    public GameObject cubePrefeb;
    GameObject showcube;
    MapModule mapmodule;

    void OnDrawGizmos()
    {
        bool isNeedDrawGizmos = true;
        // Both checks are needed because a root, or a root's direct child, has no grandparent.
        if (transform.parent != null && transform.parent.parent != null)
        {
            mapmodule = transform.parent.parent.GetComponent<MapModule>();
            if (mapmodule != null && mapmodule.drawGizmos == false)
                isNeedDrawGizmos = false;
        }
    }

    public GameObject CreatShowCube()
    {
        return null;
    }
}
