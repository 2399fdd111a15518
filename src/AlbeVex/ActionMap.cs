/*
 * Builds a grid of tile cubes under a "mapgird" holder and animates them in and out with DOTween
 * scale, move and emission-colour tweens. InitMap creates the "mapgird" and "airwall" holders. It
 * records the local position of each child "mapgird" holds at that moment into cubeBaseList, then
 * offsets each one vertically at random. ShowMap and HideMap give every tile a delay, the smallest
 * one returned by the registered ShowPoint objects, and pass it to LocalCubeTrans. That method
 * picks the animations from the bit flags in cubeShowType. A child's index under "mapgird" is its
 * key into cubeBaseList, so the child order must stay the same once the base positions are
 * recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace AlbeVex
{
    public class ActionMap : MonoBehaviour
    {
        /// <summary>
        /// Parent of every tile; its child order matches the entries of cubeBaseList.
        /// </summary>
        Transform mapgird;
        Transform airwall;
        /// <summary>
        /// Map bounds on the horizontal plane, where the Rect's y axis stands for local z.
        /// </summary>
        Rect mapRect;
        public Rect MapRect
        {
            get
            {
                return mapRect;
            }
        }

        Texture2D mapTexture;
        AutoCubeConfig cubeconfig;
        
        /// <summary>
        /// Bit mask of MapCubeShowType flags; with zero, only the emission colour tween runs.
        /// </summary>
        int cubeShowType;
        List<ShowPoint> showPointList;
        List<Vector3> cubeBaseList;
        /// <summary>
        /// The lists are created here so that AddShowPoint and ClearShowPointList work even before
        /// InitMap runs.
        /// </summary>
        void Awake()
        {
            showPointList = new List<ShowPoint>();
            showPointList.Clear();
            cubeBaseList = new List<Vector3>();
            cubeBaseList.Clear();
        }
        /// <summary>
        /// Must run before ShowMap, HideMap or GetEmptyFloor, because those read "mapgird". Each
        /// call creates new holders and replaces the stored references.
        /// </summary>
        public void InitMap(int index)
        {
            cubeconfig = AutoMapConfig.GetIns().cubeConfig;
            mapgird = new GameObject("mapgird").transform;
            mapgird.transform.SetParent(transform);
            mapgird.transform.localPosition = new Vector3();
            mapgird.transform.localRotation = new Quaternion();
            mapgird.transform.localScale = new Vector3(1, 1, 1);

            airwall = new GameObject("airwall").transform;
            airwall.transform.SetParent(transform);
            airwall.transform.localPosition = new Vector3();
            airwall.transform.localRotation = new Quaternion();
            airwall.transform.localScale = new Vector3(1, 1, 1);

            GetCubeBasePos();
            SetMapCubeStartState();
        }
        void LoadMapFromModule()
        {
        }
        /// <summary>
        /// Puts four box colliders just outside mapRect, one per edge. Each centre sits 1.5 units
        /// beyond its edge with a thickness of 2.99, so the wall fills the band up to 3 units out.
        /// For a 10 by 8 map, the left wall is centred at (-1.5, 0, 4) with a z size of 7.99.
        /// </summary>
        void LoadAirWall()
        {
            GameObject air;
            air = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
            air.transform.SetParent(airwall);
            air.transform.position = new Vector3(MapRect.xMin - 1.5f, 0, MapRect.center.y);
            Vector3 s = air.GetComponent<BoxCollider>().size;
            s.z = MapRect.height - 0.01f;
            s.x = 2.99f;
            air.GetComponent<BoxCollider>().size = s;

            air = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
            air.transform.SetParent(airwall);
            air.transform.position = new Vector3(MapRect.xMax + 1.5f, 0, MapRect.center.y);
            s = air.GetComponent<BoxCollider>().size;
            s.z = MapRect.height - 0.01f;
            s.x = 2.99f;
            air.GetComponent<BoxCollider>().size = s;

            air = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
            air.transform.SetParent(airwall);
            air.transform.position = new Vector3(MapRect.center.x, 0, MapRect.yMin - 1.5f);
            s = air.GetComponent<BoxCollider>().size;
            s.x = MapRect.width - 0.01f;
            s.z = 2.99f;
            air.GetComponent<BoxCollider>().size = s;

            air = GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.empty);
            air.transform.SetParent(airwall);
            air.transform.position = new Vector3(MapRect.center.x, 0, MapRect.yMax + 1.5f);
            s = air.GetComponent<BoxCollider>().size;
            s.x = MapRect.width - 0.01f;
            s.z = 2.99f;
            air.GetComponent<BoxCollider>().size = s;
        }
        /// <summary>
        /// Grows width and height to the farthest tile centre plus half a tile, keeping the origin
        /// at (0,0). With tiles centred at x = 0.5 … 9.5, the width ends at 10.
        /// </summary>
        void SetMapRect()
        {
            mapRect = new Rect(new Vector2(0, 0), new Vector2(0, 0));
            for (int i = 0; i < mapgird.childCount; i++)
            {
                Vector3 p = mapgird.GetChild(i).localPosition;
                if (p.x > mapRect.width)
                {
                    mapRect.width = p.x + 0.5f;
                }
                if (p.z > mapRect.height)
                {
                    mapRect.height = p.z + 0.5f;
                }
            }
        }
        /// <summary>
        /// Creates one tile per texture pixel and chooses its prefab from the pixel colour. Pixel
        /// (i, j) goes to local position (i+0.5, -0.5, j+0.5), so a unit cube is centred on its
        /// cell with its top face at y = 0.
        /// </summary>
        void LoadMap()
        {
            LoadMapConfig();
            // The bounds here come from the texture size that LoadMapConfig sets.
            for (int i = 0; i < mapRect.width; i++)
            {
                for (int j = 0; j < mapRect.height; j++)
                {
                    
                    Color mapColor = mapTexture.GetPixel(i, j);
                    GirdType gt = GetGirdTypeByColor(mapColor);
                    GameObject girdObj=null;
                    switch (gt) {
                        case GirdType.Empty:
                            girdObj = GameObject.Instantiate(cubeconfig.empty);
                            break;
                        case GirdType.Floor:
                            // Floor tiles pick one random prefab from planeCube, so repeated loads
                            // look different.
                            girdObj = GameObject.Instantiate(cubeconfig.planeCube[Random.Range(0, cubeconfig.planeCube.Length)]);
                            break;
                        case GirdType.S_wall:
                            girdObj = GameObject.Instantiate(cubeconfig.wall[0]);
                            break;
                        default:
                            girdObj = GameObject.Instantiate(cubeconfig.empty);
                            break;
                    }
                    girdObj.transform.SetParent(mapgird);
                    girdObj.transform.localPosition = new Vector3(i + 0.5f, -0.5f, j + 0.5f);
                    // Tiles start inactive; the move tween later activates them when it starts.
                    girdObj.gameObject.SetActive(false);
                    
                  
                }
            }
        }
        void GetCubeBasePos()
        {
            cubeBaseList.Clear();
            for (int i = 0; i < mapgird.childCount; i++)
            {
                cubeBaseList.Add(mapgird.GetChild(i).localPosition);
            }
        }
        /// <summary>
        /// Scatters each tile between 1 unit above and 1 unit below its base position; a later show
        /// tween moves it back. This needs one cubeBaseList entry for each child.
        /// </summary>
        void SetMapCubeStartState()
        {

            for (int i = 0; i < mapgird.childCount; i++)
            {
                mapgird.GetChild(i).localPosition = cubeBaseList[i]+new Vector3(0,Random.Range(-1f,1f),0);
            }
        }
        void LoadMapConfig()
        {
            string path = "automap/mapPic/maptest_" + "0";
            Debug.Log(path);
            // The `as` cast yields null if the asset is missing or not a texture, and the next
            // line would then throw.
            mapTexture = Resources.Load(path) as Texture2D;
            Vector2 size = new Vector2(mapTexture.width, mapTexture.height);
            mapRect = new Rect(new Vector2(0, 0), size);
        }
        /// <summary>
        /// Colours where every channel is above 0.9 become floor, and colours where every channel
        /// is below 0.1 become empty. Anything else becomes a wall; for example, pure red (1,0,0)
        /// gives S_wall.
        /// </summary>
        GirdType GetGirdTypeByColor(Color cl)
        {

            if (cl.r > 0.9f && cl.g > 0.9 && cl.b > 0.9f)
            {
                 return GirdType.Floor;
            }
            if (cl.r < 0.1f && cl.g < 0.1f && cl.b < 0.1f)
            {
                return GirdType.Empty;
            }
            return GirdType.S_wall;
        }

        /// <summary>
        /// Takes the smallest delay over all show points, starting from 100. With no show points,
        /// every tile waits 100 seconds.
        /// </summary>
        float GetCubeDelay(Transform cubetrans)
        {
            float d = 100;
            for (int i = 0; i < showPointList.Count; i++)
            {
                float di = showPointList[i].GetDelay(cubetrans.position,mapRect);
                if (di < d)
                {
                    d = di;
                }
            }
            return d;
        }
        public void ShowMap()
        {

            for (int i = 0; i < mapgird.childCount; i++)
            {
                Transform ctrans = mapgird.GetChild(i);
                float cd = GetCubeDelay(ctrans);
                LocalCubeTrans(ctrans,i,true,cd);
            }
        }
        public void HideMap()
        {

            for (int i = 0; i < mapgird.childCount; i++)
            {
                Transform ctrans = mapgird.GetChild(i);
                float cd = GetCubeDelay(ctrans);
                LocalCubeTrans(ctrans, i, false, cd);
            }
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
        /// <summary>
        /// The scale and move flags are tested separately, so both tweens can run on the same cube.
        /// </summary>
        public void LocalCubeTrans(Transform cube, int index, bool isShow,float delay)
        {
            if ((cubeShowType & ((int)MapCubeShowType.MCST_SCALE)) > 0)
            {
                LocalScaleMapCube(cube, isShow, delay);
            }
            if ((cubeShowType & ((int)MapCubeShowType.MCST_MOVE)) > 0)
            {
                LocalMoveMapCube(cube,index,isShow,delay);
            }
            CubeColor(cube,isShow,delay);
        }
        /// <summary>
        /// Reveal flashes the emission to white, then fades it to black over 0.2 s after the delay.
        /// Hide waits delay + 0.8 s before fading to white, so the glow arrives near the end of the
        /// 1-second move or scale. Unity's `.material` gives the renderer its own material
        /// instance.
        /// </summary>
        public void CubeColor(Transform cube, bool isShow,float delay)
        {
            if (cube.GetComponent<MeshRenderer>() != null)
            {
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
        /// <summary>
        /// On show, hidenpos stays at the base position and the cube travels from where it is now
        /// back to base. On hide, the cube snaps to base and travels to base plus a random vertical
        /// offset within ±1. The move is relative, so it blends with other tweens.
        /// </summary>
        public void LocalMoveMapCube(Transform cube, int index ,bool isShow, float delay)
        {
            float mt = 1;
            Vector3 shownpos = cubeBaseList[index];
            Vector3 hidenpos = cubeBaseList[index];
            if (isShow)
            {
                shownpos = cube.transform.localPosition;
            }
            else
            {
                hidenpos += new Vector3(0, Random.Range(-1f, 1f), 0);
            }

            cube.localPosition = shownpos;
            if (isShow)
            {
                cube.DOBlendableLocalMoveBy(hidenpos - shownpos, mt).SetDelay(delay).OnStart(() =>
                {
                    // Activating on start keeps a revealed cube hidden until its delay has passed.
                    cube.gameObject.SetActive(isShow);
                });
            }
            else
            {
                cube.DOBlendableLocalMoveBy(hidenpos - shownpos, mt).SetDelay(delay).OnComplete(() =>
                {
                    // Deactivating only on completion keeps the cube visible for the whole hide
                    // movement.
                    cube.gameObject.SetActive(isShow);
                });
            }
        }
        public void SetCubeShow(Transform cube)
        {
            cube.gameObject.SetActive(true);
        }
        /// <summary>
        /// Scales from 0 to 1 on show, or from 1 to 0 on hide, over 1 second. The cube is activated
        /// in both cases so the shrink can be seen, and it is left active afterwards.
        /// </summary>
        public void LocalScaleMapCube(Transform cube, bool isShow, float delay)
        {
            float st = 1;
            Vector3 orgScal = new Vector3(0, 0, 0);
            Vector3 dstscale = new Vector3(1, 1, 1);
            if (isShow)
            {

            }
            else
            {
                orgScal = new Vector3(1, 1, 1);
                dstscale = new Vector3(0, 0, 0);
            }
            cube.gameObject.SetActive(true);
            cube.transform.localScale = orgScal;
            cube.transform.DOScale(dstscale, st).SetDelay(delay);
        }

        /// <summary>
        /// Picks up to num distinct tiles at random, without replacement, from every child whatever
        /// its type. With 3 children and num 5, it returns 3 tiles; a num of zero or less returns
        /// an empty list.
        /// </summary>
        public List<GameObject> GetEmptyFloor(int num)
        {
            List<GameObject> emptylist = new List<GameObject>();
            List<int> emptyindex = new List<int>();
            for (int i = 0; i < mapgird.childCount; i++)
            {
                emptyindex.Add(i);
            }
            for (int i = 0; i < num; i++)
            {
                if (emptyindex.Count <= 0)
                {
                    break;
                }
                int gindex = Random.Range(0, emptyindex.Count);
                emptylist.Add(mapgird.GetChild(emptyindex[gindex]).gameObject);
                emptyindex.RemoveAt(gindex);
            }
            return emptylist;
        }
    }
}
