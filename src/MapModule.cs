/*
 * Builds and animates a level grid of width by height one-unit cells. InitMap turns editor
 * placeholders under the floor container into real cube prefabs under allcube, records every
 * cube's rest position by instance ID, scatters the allcube cubes vertically, and can add a flat
 * floor collider. ShowMap and HideMap tween each cube with a delay taken from the registered show
 * points, in the scale and move styles chosen by a bit mask, plus an emission flash. The floor,
 * trigger, allcube and Testfloor containers are found or created on demand, and list getters read
 * trigger areas, trigger walls and chest points from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using AlbeVex;

/// <summary>
///     关卡地图模块
///     包括可行动区域地板、可交互触发区域trigger
/// </summary>
public class MapModule : MonoBehaviour
{
    public bool drawGizmos = true;
    [Range(0, 100)]
    public int width = 10;
    [Range(0, 100)]
    public int height = 10;
    public AutoCubeType cubeType = AutoCubeType.Floor;
    public AutoCubeConfig cubeconfig;
    /// <summary>
    /// Bit mask of MapCubeShowType flags set by SetCubeShowType; LocalCubeTrans tests the scale and
    /// move bits separately.
    /// </summary>
    private int cubeShowType;
    /// <summary>
    /// Each cube's tween delay in ShowMap and HideMap comes from these points; an empty list makes
    /// every delay 100.
    /// </summary>
    private List<ShowPoint> showPointList;
    //地图显示的时候从哪里开始
    public int index = 0;
    public Transform launchPoint;
    public Transform endPoint;
    private Transform airwall;
    /// <summary>
    /// Rest local position of each allcube and floor child, keyed by Transform instance ID; filled
    /// by GetCubeBasePos and read by the start-state offset and the move tween.
    /// </summary>
    private Dictionary<int, Vector3> cubeBaseList;

    /// <summary>
    /// Grid rectangle in cell units with origin 0,0, independent of the transform's position; its y
    /// axis stands for z.
    /// </summary>
    public Rect MapRect
    {
        get
        {
            return new Rect(0, 0, width, height);
        }
    }

    // Use this for initialization
    void Awake()
    {
        cubeconfig = AutoMapConfig.GetIns().cubeConfig;
        showPointList = new List<ShowPoint>();
        showPointList.Clear();
        cubeBaseList = new Dictionary<int, Vector3>();
        cubeBaseList.Clear();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 1, 1, 0.3f);
        // Draws width + 1 lines along z and height + 1 along x, one unit apart from the transform
        // position in world space; e.g. width 10 gives 11 lines. Rotation and scale are ignored.
        for (int i = 0; i <= width; i++)
        {
            Gizmos.DrawLine(new Vector3(transform.position.x + i, transform.position.y, transform.position.z), new Vector3(transform.position.x + i, transform.position.y, transform.position.z + height));
        }
        for (int j = 0; j <= height; j++)
        {
            Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y, transform.position.z + j), new Vector3(transform.position.x + width, transform.position.y, transform.position.z + j));
        }
    }

    public void InitMap(bool withFloor)
    {
        // Order matters: placeholders become real cubes, rest positions are recorded, then cubes
        // are offset from them so ShowMap can tween them back.
        LoadAllCube();
        GetAllCubeTrans();
        GetCubeBasePos();
        SetMapCubeStartState();
        if (withFloor)
        {
            GameObject fg = new GameObject("virfloor");
            fg.layer = LayerMask.NameToLayer("Map_floor");
            fg.transform.SetParent(transform);
            fg.transform.localPosition = Vector3.zero;
            fg.transform.localRotation = Quaternion.identity;
            BoxCollider bc = fg.AddComponent<BoxCollider>();
            // Float division centers the box even for odd sizes; width 7 and height 4 give center
            // (3.5, -0.5, 2), and the one-unit-thick box's top face lies at local y 0.
            bc.center = new Vector3(width / 2f, -0.5f, height / 2f);
            bc.size = new Vector3(width, 1, height);
        }
    }

    //把格子编辑器认为是墙的地方替换成真正的地块
    public void LoadAllCube()
    {
        // Placeholders are children of floor named cubeSet carrying a MapCubeInfor; each is
        // replaced by the prefab its type and index select, placed under allcube with the same
        // world pose.
        Transform editorTrans = GetFloorTrans();
        List<GameObject> temp = new List<GameObject>();
        temp.Clear();
        for (int i = 0; i < editorTrans.childCount; i++)
        {
            if (editorTrans.GetChild(i).gameObject.name == "cubeSet")
            {
                MapCubeInfor mci = editorTrans.GetChild(i).GetComponent<MapCubeInfor>();
                GameObject cubepre = Object.Instantiate(cubeconfig.GetCubePre((int)mci.cubeType, mci.index));
                cubepre.transform.SetParent(GetAllCubeTrans());
                cubepre.transform.position = editorTrans.GetChild(i).position;
                cubepre.transform.rotation = editorTrans.GetChild(i).rotation;
                temp.Add(editorTrans.GetChild(i).gameObject);
            }
        }
        // Placeholders are removed after the scan, and Object.Destroy takes effect at the end of
        // the frame, so they are still children of floor when GetCubeBasePos runs in the same
        // InitMap call.
        for (int j = 0; j < temp.Count; j++)
        {
            Object.Destroy(temp[j]);
        }
    }

    /// <summary>
    /// Surrounds the grid with four box colliders from the empty prefab, each 2.99 thick and
    /// centered 1.5 outside an edge, then adds another empty prefab on every cell that has no
    /// ground-level cube.
    /// </summary>
    private void LoadAirWall()
    {
        GameObject wall = Object.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
        wall.transform.SetParent(airwall);
        // Centered at x -1.5 with thickness 2.99, the left wall spans -2.995 to -0.005, just short
        // of the grid edge; its length is height - 0.01, e.g. 9.99 for height 10.
        wall.transform.position = new Vector3(MapRect.xMin - 1.5f,0,MapRect.center.y);
        Vector3 size = wall.GetComponent<BoxCollider>().size;
        size.z = MapRect.height - 0.01f;
        size.x = 2.99f;
        wall.GetComponent<BoxCollider>().size = size;
        wall = Object.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
        wall.transform.SetParent(airwall);
        wall.transform.position = new Vector3(MapRect.xMax + 1.5f,0,MapRect.center.y);
        size = wall.GetComponent<BoxCollider>().size;
        size.z = MapRect.height - 0.01f;
        size.x = 2.99f;
        wall.GetComponent<BoxCollider>().size = size;
        wall = Object.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
        wall.transform.SetParent(airwall);
        wall.transform.position = new Vector3(MapRect.center.x,0,MapRect.yMin - 1.5f);
        size = wall.GetComponent<BoxCollider>().size;
        size.x = MapRect.width - 0.01f;
        size.z = 2.99f;
        wall.GetComponent<BoxCollider>().size = size;
        wall = Object.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
        wall.transform.SetParent(airwall);
        wall.transform.position = new Vector3(MapRect.center.x,0,MapRect.yMax + 1.5f);
        size = wall.GetComponent<BoxCollider>().size;
        size.x = MapRect.width - 0.01f;
        size.z = 2.99f;
        wall.GetComponent<BoxCollider>().size = size;

        //剩余空格子
        List<int> cubehole = new List<int>();
        cubehole.Clear();
        // One slot per cell, row-major with z as the row, 0 meaning empty.
        for(int i = 0;i < width * height;i++)
        {
            cubehole.Add(0);
        }
        Transform cubetrans = GetAllCubeTrans();
        for(int i = 0;i < cubetrans.childCount;i++)
        {
            Transform child = cubetrans.GetChild(i);
            // A cube marks its cell when its floored x and z fall on the grid and its y rounds up
            // to 0, i.e. lies in (-1, 0]; e.g. width 10 and local (3.4, 0, 2.7) mark index 2 * 10
            // + 3 = 23.
            int cx = Mathf.FloorToInt(child.localPosition.x);
            int cz = Mathf.FloorToInt(child.localPosition.z);
            int cy = Mathf.CeilToInt(child.localPosition.y);
            if((cx>=0&&cx<width) && (cz>=0&&cz<height))
            {
                int index = cz * width + cx;
                if(cy == 0)
                {
                    cubehole[index] = 1;
                }
            }
        }
        for(int i = 0;i < cubehole.Count;i++)
        {
            if(cubehole[i] == 0)
            {
                // Index back to cell: 23 with width 10 gives tx 3, tz 2, so the filler sits at the
                // cell center (3.5, 0, 2.5).
                int tx = i % width;
                int tz = i / width;
                Vector3 pos = new Vector3(tx + 0.5f,0,tz + 0.5f);
                GameObject go = Object.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
                go.transform.SetParent(airwall);
                go.transform.localPosition = pos;
                go.transform.localRotation = Quaternion.identity;
            }
        }
    }

    private void GetCubeBasePos()
    {
        // Both allcube and floor children are recorded because HideMap moves both; instance IDs
        // differ per object, so keys do not repeat.
        cubeBaseList.Clear();
        Transform cubetrans = GetAllCubeTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            cubeBaseList.Add(cubetrans.GetChild(i).GetInstanceID(), cubetrans.GetChild(i).localPosition);
        }
        cubetrans = GetFloorTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            cubeBaseList.Add(cubetrans.GetChild(i).GetInstanceID(), cubetrans.GetChild(i).localPosition);
        }
    }
    /// <summary>
    /// 设置关卡格子的生成时初始状态
    /// </summary>
    private void SetMapCubeStartState()
    {
        Transform cubetrans = GetAllCubeTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            // Each cube starts up to one unit above or below its rest height; ShowMap's move tween
            // brings it back.
            cubetrans.GetChild(i).localPosition = cubeBaseList[cubetrans.GetChild(i).GetInstanceID()] + new Vector3(0, Random.Range(-1f, 1f), 0);
        }
        cubetrans = GetFloorTrans();
    }

    public void SetCubeShowType(int mcst)
    {
        cubeShowType = mcst;
    }

    public void AddShowPoint(ShowPoint sp)
    {
        showPointList.Add(sp);
    }
    public void ClearShowPointList()
    {
        showPointList.Clear();
    }

    //显示地图 
    public float ShowMap()
    {
        float maxDelay = 0;
        Transform cubetrans = GetAllCubeTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            Transform child = cubetrans.GetChild(i);
            float delay = GetCubeDelay(child);
            LocalCubeTrans(child, true, delay);
            if (delay > maxDelay)
            {
                maxDelay = delay;
            }
        }

        // 1.3 s exceeds the longest tween here, the one-second scale, so every cube has finished
        // by the returned time; the nav mesh flag is set after the same span.
        maxDelay += 1.3f;
        StartCoroutine("UpdateNavMesh", maxDelay);
        return maxDelay;
    }
    //隐藏地图
    public void HideMap()
    {
        Transform cubetrans = GetAllCubeTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            Transform child = cubetrans.GetChild(i);
            float delay = GetCubeDelay(child);
            LocalCubeTrans(child, false, delay);
        }

        cubetrans = GetFloorTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            Transform child = cubetrans.GetChild(i);
            float delay = GetCubeDelay(child);
            LocalCubeTrans(child, false, delay);
        }
    }

    IEnumerator UpdateNavMesh(float dl)
    {
        yield return new WaitForSeconds(dl);
        // Sets a static flag on LocalNavMeshBuilder once the show animation has had time to
        // finish.
        LocalNavMeshBuilder.updateWeight = 1;
    }

    private float GetCubeDelay(Transform cubetrans)
    {
        // Takes the smallest delay over all show points, so the point that reaches a cube first
        // decides; e.g. delays 1.2 and 0.4 give 0.4. With no points, or only delays of 100 or
        // more, it stays 100.
        float minDelay = 100;
        for (int i = 0; i < showPointList.Count; i++)
        {
            float temp = showPointList[i].GetDelay(cubetrans.position, this.MapRect);
            if (temp < minDelay)
            {
                minDelay = temp;
            }
        }
        return minDelay;
    }

    /// <param name="cube">子物件</param>
    public void LocalCubeTrans(Transform cube,bool isShow,float delay)
    {
        // Scale and move are independent bits, so both, one or neither may run; the emission flash
        // always runs.
        if ((cubeShowType & (int)MapCubeShowType.MCST_SCALE) > 0)
        {
            LocalScaleMapCube(cube,isShow,delay);
        }
        if ((cubeShowType & (int)MapCubeShowType.MCST_MOVE) > 0)
        {
            LocalMoveMapCube(cube,isShow,delay);
        }
        CubeColor(cube, isShow, delay);
    }

    public void CubeColor(Transform cube, bool isShow, float delay)
    {
        // Only materials whose emission color is currently exactly black are flashed, so a cube
        // still mid-fade is left alone.
        if (cube.GetComponent<MeshRenderer>() != null && cube.GetComponent<MeshRenderer>().material.HasProperty("_EmissionColor"))
        {
            Color color = cube.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
            if (color == Color.black)
            {
                // On show the cube goes white at once and fades to black over 0.2 s after its
                // delay; on hide it is set black and fades to white starting 0.8 s after its
                // delay.
                if (isShow)
                {
                    cube.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.white);
                    cube.GetComponent<MeshRenderer>().material.DOColor(Color.black, "_EmissionColor", 0.2f).SetDelay(delay);
                }
                else
                {
                    cube.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.black);
                    cube.GetComponent<MeshRenderer>().material.DOColor(Color.white, "_EmissionColor", 0.2f).SetDelay(delay + 0.8f);
                }
            }
        }
    }

    /// <param name="cube">子物件</param>
    public void LocalMoveMapCube(Transform cube,bool isShow,float delay)
    {
        float dt = 0.2f;
        // The indexer throws if GetCubeBasePos never recorded this cube, so InitMap must have run
        // for it.
        Vector3 start = cubeBaseList[cube.GetInstanceID()];
        Vector3 end = cubeBaseList[cube.GetInstanceID()];
        if (isShow)
        {
            // Showing moves from wherever the cube sits now back to rest; e.g. rest y 0 and
            // current y 0.6 give a move of -0.6. Hiding snaps to rest, then drifts to a random
            // height within one unit.
            start = cube.transform.localPosition;
        }
        else
        {
            end += new Vector3(0,Random.Range(-1f,1f),0);
        }
        cube.localPosition = start;
        if (isShow)
        {
            // Activation happens when the delayed tween starts; on hide, deactivation waits until
            // the move completes.
            cube.DOBlendableLocalMoveBy(end - start, dt).SetDelay(delay).OnStart(() =>
            {
                cube.gameObject.SetActive(isShow);
            });
        }
        else
        { 
            cube.DOBlendableLocalMoveBy(end - start, dt).SetDelay(delay).OnComplete(() =>
            {
                cube.gameObject.SetActive(isShow);
            });
        }
    }

    public void SetCubeShow(Transform cube)
    {
        cube.gameObject.SetActive(true);
    }

    /// <param name="cube">子物件</param>
    public void LocalScaleMapCube(Transform cube,bool isShow,float delay)
    {
        float dt = 1;
        Vector3 start = new Vector3(0f,0,0f);
        Vector3 end = new Vector3(1f,1.0f,1f);
        if (isShow)
        {
        }
        else
        {
            start = new Vector3(1f,1,1);
            end = new Vector3(0f, 0f, 0f);
        }
        // The cube is activated in both directions and the scale tween never deactivates it, so on
        // hide it stays active at scale 0 unless the move style also runs.
        cube.gameObject.SetActive(true);
        cube.transform.localScale = start;
        cube.transform.DOScale(end, dt).SetDelay(delay);
    }

    //从地图地板上取出num个没有占领的空地块
    public List<GameObject> GetEmptyFloor(int num)
    {
        List<GameObject> tempfloor = new List<GameObject>();

        List<int> floorindex = new List<int>();
        Transform cubetrans = GetAllCubeTrans();
        for (int i = 0; i < cubetrans.childCount; i++)
        {
            floorindex.Add(i);
        }
        // Draws up to num distinct random children of allcube by removing each pick from the index
        // pool; num of 0 or less returns an empty list, and num above the child count returns
        // every child in random order.
        for (int i = 0; i < num; i++)
        {
            if (floorindex.Count <= 0)
            {
                break;
            }
            int index = Random.Range(0, floorindex.Count);
            tempfloor.Add(cubetrans.GetChild(floorindex[index]).gameObject);
            floorindex.RemoveAt(index);
        }
        return tempfloor;
    }
    //获取所有触发区
    public List<TriggerArea> GetTriggerAreaList()
    {
        List<TriggerArea> tempTriggerlist = new List<TriggerArea>();
        tempTriggerlist.Clear();
        // GetTriggerTrans runs on every access and creates the trigger container if it is missing,
        // so an absent container yields an empty list.
        for (int i = 0; i < GetTriggerTrans().childCount; i++)
        {
            if(GetTriggerTrans().GetChild(i).tag == "TriggerArea")
                tempTriggerlist.Add(GetTriggerTrans().GetChild(i).GetComponent<TriggerArea>());
        }
        return tempTriggerlist;
    }

    public List<TriggerWall> GetTriggerWallList()
    {
        List<TriggerWall> tempTriggerlist = new List<TriggerWall>();
        tempTriggerlist.Clear();
        for (int i = 0; i < GetTriggerTrans().childCount; i++)
        {
            // Selection here is by component, not by tag.
            if (GetTriggerTrans().GetChild(i).GetComponent<TriggerWall>() != null)
                tempTriggerlist.Add(GetTriggerTrans().GetChild(i).GetComponent<TriggerWall>());
        }
        return tempTriggerlist;
    }

    public TutorialPlane GetTutorial()
    {
        if (GetComponent<TutorialPlane>() != null)
        {
            return GetComponent<TutorialPlane>();
        }
        return null;
    }

    public List<ChestPoint> GetChestPointList()
    {
        List<ChestPoint> tempchestlist = new List<ChestPoint>();
        tempchestlist.Clear();
        for (int i = 0; i < GetFloorTrans().childCount; i++)
        {
            if (GetFloorTrans().GetChild(i).tag == "ChestPoint")
            {
                tempchestlist.Add(GetFloorTrans().GetChild(i).GetComponent<ChestPoint>());
            }
        }
        return tempchestlist;
    }

    public Transform GetFloorTrans()
    {
        // Transform.Find with a plain name checks direct children; a missing container is created
        // with an identity local transform, so these getters never return null but may add a
        // child.
        Transform tmap = transform.Find("floor");
        if (tmap == null)
        {
            GameObject map = new GameObject("floor");
            map.transform.SetParent(transform);
            map.transform.localPosition = Vector3.zero;
            map.transform.localRotation = Quaternion.identity;
            map.transform.localScale = new Vector3(1, 1, 1);
            return map.transform;
        }
        else
        {
            return tmap;
        }
    }

    public Transform GetTriggerTrans()
    {
        Transform tmap = transform.Find("trigger");
        if (tmap == null)
        {
            GameObject map = new GameObject("trigger");
            map.transform.SetParent(transform);
            map.transform.localPosition = Vector3.zero;
            map.transform.localRotation = Quaternion.identity;
            map.transform.localScale = new Vector3(1, 1, 1);
            return map.transform;
        }
        else
        {
            return tmap;
        }
    }

    public Transform GetTestFloorTrans()
    {
        Transform tmap = transform.Find("Testfloor");
        if (tmap == null)
        {
            GameObject map = new GameObject("Testfloor");
            map.transform.SetParent(transform);
            map.transform.localPosition = Vector3.zero;
            map.transform.localRotation = Quaternion.identity;
            map.transform.localScale = new Vector3(1, 1, 1);
            return map.transform;
        }
        else
        {
            return tmap;
        }
    }

    public Transform GetAllCubeTrans()
    {
        Transform tmap = transform.Find("allcube");
        if (tmap == null)
        {
            GameObject map = new GameObject("allcube");
            map.transform.SetParent(transform);
            map.transform.localPosition = Vector3.zero;
            map.transform.localRotation = Quaternion.identity;
            map.transform.localScale = new Vector3(1, 1, 1);
            return map.transform;
        }
        else
        {
            return tmap;
        }
    }
}
