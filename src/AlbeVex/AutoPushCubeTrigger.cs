/*
 * Builds and runs a push-box puzzle from a small texture. Each pixel becomes a wall, a target
 * marker, a pushable block or a reset point on the matching map cell, with the picture centred in
 * the room. Blocks ask CanPushToPos before moving and call CheckCubeIsEnd afterwards; ResetRoom
 * returns them to their spawn spots. Leaving the area sinks and removes the pieces. InitData
 * creates the lists that StartLoad fills, so it must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


namespace AlbeVex
{
    public class AutoPushCubeTrigger : AutoTriggerBase
    {
        //放置图片的矩阵
        public ActionInforBase actioninfor;
        public AutoMapCreater mapcreater;
        //传入的图片
        private Texture2D pushtxture;

        //位置
        private Rect picRect;

        //安全墙        外围墙        可移动方块        目标点
        private List<GameObject> wallList;
        private List<AutoPushCube> pushCubeList;
        private List<GameObject> toPoseList;

        //区域设置
        public override void InitData()
        {
            pushCubeList = new List<AutoPushCube>();
            pushCubeList.Clear();
            wallList = new List<GameObject>();
            wallList.Clear();
            toPoseList = new List<GameObject>();
            toPoseList.Clear();

            triggerTurnOn = 1;
            triggerTurnOff = 136;
            triggerDestroy = 528;
        }
        //加载资源
        public override void StartLoad()
        {
            //加载资源
            LoadPushPic();
            // LoadPushCube needs the texture and picRect set by LoadPushPic, so the order of these
            // two calls matters.
            LoadPushCube();
        }
        public override void TriggerTurnOn()
        {
        }
        //离开区域
        public override void TriggerTurnOff()
        {
            for (int i = 0; i < wallList.Count; i++)
            {
                // Walls and blocks sink 1.1 units over a random 0.5 to 1.5 seconds, and each
                // object is destroyed 1.1 seconds after this call.
                wallList[i].transform.DOBlendableMoveBy(new Vector3(0, -1.1f, 0), 1f + UnityEngine.Random.Range(-0.5f, 0.5f)).SetEase(Ease.InOutBack);
                Destroy(wallList[i], 1.1f);
            }
            // With the lists cleared, later CanPushToPos and CheckCubeIsEnd calls see no walls,
            // blocks or targets.
            wallList.Clear();

            for (int i = 0; i < pushCubeList.Count; i++)
            {
                pushCubeList[i].transform.DOBlendableMoveBy(new Vector3(0, -1.1f, 0), 1f + UnityEngine.Random.Range(-0.5f, 0.5f)).SetEase(Ease.InOutBack);
                Destroy(pushCubeList[i].gameObject, 1.1f);
            }
            pushCubeList.Clear();

            for (int i = 0; i < toPoseList.Count; i++)
            {
                Destroy(toPoseList[i].gameObject);
            }
            toPoseList.Clear();
        }

        //被摧毁
        public override void TriggerDestroy()
        {
            // If this object has a DeadReward, its reward drops before the puzzle is destroyed.
            if (this.GetComponent<DeadReward>() != null)
            {
                this.GetComponent<DeadReward>().LoadReward();
            }
            Destroy(this.gameObject);
        }

        #region 内部调用函数
        void LoadPushPic()
        {
            //加载图片
            string pName = "automap/pushPic/push_1";
            Debug.Log(pName);
            // The path is fixed, and the later GetPixel calls require the texture to be readable.
            pushtxture = Resources.Load(pName) as Texture2D;

            //计算表面矩阵
            Vector2 size = new Vector2(pushtxture.width, pushtxture.height);
            // Centres the picture in the room: a room width of 12 and a texture width of 7 give
            // floor(5/2) = 2 as the left offset.
            int cbx = Mathf.FloorToInt((actioninfor.rect.width - pushtxture.width) / 2);
            int cbz = Mathf.FloorToInt((actioninfor.rect.height - pushtxture.height) / 2);
            Vector2 beginPos = new Vector2(cbx, cbz);
            picRect = new Rect(beginPos, size);
        }

        void LoadPushCube()
        {
            //获取地块粒子
            List<MapGird> mapgirdlist = mapcreater.GetGirdListInActionByRect(actioninfor, picRect);

            //加载方块
            for (int x = 0; x < picRect.width; x++)
            {
                for (int z = 0; z < picRect.height; z++)
                {
                    //取得坐标的颜色
                    Color color = pushtxture.GetPixel(x, z);
                    // Colour rules are tested in order: near-white is a wall, then strong red is a
                    // target, strong green a pushable block, strong blue a reset point, and
                    // anything else leaves the cell empty; e.g. yellow becomes a target because
                    // red is tested first.
                    if (color.r > 0.9f & color.g > 0.9f & color.b > 0.9f)
                    {
                        //生成普通方块
                        GameObject wall = GameObject.Instantiate(mapcreater.config.cubeConfig.Enclos);
                        // The index x * height + z expects the cell list to hold height cells per
                        // x column in ascending z; e.g. with height 5, x 2 and z 3 is index 13.
                        wall.transform.SetParent(mapgirdlist[(int)(x * picRect.height + z)].transform);
                        wall.transform.localPosition = new Vector3(0, 0.5f, 0);
                        wallList.Add(wall);
                    }
                    else if (color.r > 0.9f)
                    {
                        //生成侦测器
                        GameObject target = GameObject.Instantiate(mapcreater.config.cubeConfig.pushEndEffect);
                        target.transform.SetParent(staticObj);
                        target.transform.position = mapgirdlist[(int)(x * picRect.height + z)].transform.position + new Vector3(0, 0.5f, 0);
                        toPoseList.Add(target);
                    }
                    else if (color.g > 0.9f)
                    {
                        //生成可移动方块
                        GameObject box = GameObject.Instantiate(mapcreater.config.pushCube);
                        box.transform.SetParent(hold);
                        box.transform.position = mapgirdlist[(int)(x * picRect.height + z)].transform.position + new Vector3(0, 0.5f, 0);
                        box.GetComponent<AutoPushCube>().pushtrigger = this;
                        // basepos records the spawn position that ResetRoom restores.
                        box.GetComponent<AutoPushCube>().basepos = box.transform.position;
                        pushCubeList.Add(box.GetComponent<AutoPushCube>());
                    }
                    else if (color.b > 0.9f)
                    {
                        GameObject resetPoint = new GameObject();
                        resetPoint.name = "resetRoom";
                        resetPoint.transform.SetParent(staticObj);
                        resetPoint.transform.position = mapgirdlist[(int)(x * picRect.height + z)].transform.position;
                        // A radius-1 trigger sphere whose AutoResetRoom sends ResetRoom back to
                        // this object.
                        resetPoint.AddComponent<SphereCollider>().isTrigger = true;
                        resetPoint.GetComponent<SphereCollider>().radius = 1f;
                        resetPoint.AddComponent<AutoResetRoom>().roomObj = this.gameObject;
                        //生成重製點
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 外部调用函数
        /// </summary>

        public void ResetRoom()
        {
            for (int i = 0; i < pushCubeList.Count; i++)
            {
                // Positions are set directly, then CheckCubeIsEnd updates each block's parent for
                // its restored spot.
                pushCubeList[i].transform.position = pushCubeList[i].GetComponent<AutoPushCube>().basepos;
            }
            CheckCubeIsEnd();
        }

        public bool CanPushToPos(Vector3 topos)
        {
            Rect worldRect = picRect;
            // picRect is relative to the room rect's origin; adding that origin gives map
            // coordinates.
            worldRect.position = actioninfor.rect.position + picRect.position;
            // A cell is free when it lies inside the picture area and no wall or block is within
            // 0.1 units of it; target markers and reset points never block.
            if (worldRect.Contains(new Vector2(topos.x, topos.z)))
            {
                for (int i = 0; i < wallList.Count; i++)
                {
                    if ((wallList[i].transform.position - topos).magnitude < 0.1f)
                    {
                        return false;
                    }
                }
                for (int i = 0; i < pushCubeList.Count; i++)
                {
                    if ((pushCubeList[i].transform.position - topos).magnitude < 0.1f)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public void CheckCubeIsEnd()
        {
            for (int i = 0; i < pushCubeList.Count; i++)
            {
                bool isin = false;
                for (int j = 0; j < toPoseList.Count; j++)
                {
                    Rect findRect = new Rect();
                    // Each target's cell is the 1x1 square at the floor of its x and z; e.g. a
                    // target at (3.5, 0.5, 7.5) covers x from 3 up to 4 and z from 7 up to 8, so a
                    // block at (3.5, 7.5) counts as placed.
                    findRect.x = Mathf.FloorToInt(toPoseList[j].transform.position.x);
                    findRect.y = Mathf.FloorToInt(toPoseList[j].transform.position.z);
                    findRect.width = 1;
                    findRect.height = 1;
                    if (findRect.Contains(new Vector2(pushCubeList[i].transform.position.x, pushCubeList[i].transform.position.z)))
                    {
                        isin = true;
                        break;
                    }
                }

                // The parent records the result: child for a block on a target, hold for any other
                // block.
                if (isin)
                {
                    pushCubeList[i].transform.SetParent(child);
                }
                else
                {
                    pushCubeList[i].transform.SetParent(hold);
                }
            }
        }
    }
}
