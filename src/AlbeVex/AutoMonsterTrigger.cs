/*
 * Spawns a room's monsters when the trigger turns on. Each loadlist entry is instantiated as many
 * times as its number. Every copy gets level-based attributes, boss status and a DeadReward, and
 * is kept inactive in mlist. The copies are then spread over separate centre-area grid cells
 * chosen by triggerPosType, each with a short-lived spawn effect. A coroutine then waits 0.7
 * seconds before it aims and activates them, so LoadMonster must fill mlist before
 * LoadMonsterDelay runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeVex
{
    /// <summary>
    /// One spawn entry: the prefab, its level and type, how many copies to create, and the reward
    /// type handed to each copy's DeadReward.
    /// </summary>
    public class MonsterLoadInofr
    {
        public GameObject monster;
        public int level;
        public MonsterType mtype;
        public int number;
        public RewardType rewardtype;
        public int rewardNum;
    }

    public class AutoMonsterTrigger : AutoTriggerBase
    {
        public List<MonsterLoadInofr> loadlist = new List<MonsterLoadInofr>();

        private List<GameObject> mlist;

        public AutoMapCreater mapCreater;
        public ActionInforBase actinfor;

        public MonsterTriggerPosType triggerPosType;

        /// <summary>
        /// 加载怪物
        /// </summary>
        public void LoadMonster()
        {
            // A fresh list is built on every load, so monsters from an earlier call are no longer
            // reached by LoadMonsterDelay.
            mlist = new List<GameObject>();
            mlist.Clear();
            //实例化怪物
            for (int i = 0; i < loadlist.Count; i++)
            {
                for (int n = 0; n < loadlist[i].number; n++)
                {
                    // Each copy spawns at the trigger's position and has its attributes
                    // recalculated from the entry's type and level; the placement pass below sets
                    // its final position.
                    GameObject obj = GameObject.Instantiate(loadlist[i].monster, transform.position, new Quaternion());

                    //重新计算怪物属性值
                    obj.GetComponent<ActorBase>().ResetAttribute((int)loadlist[i].mtype, loadlist[i].level);

                    //判断是否是boss    刷新血条
                    if (actinfor.type == ActionType.Boss)
                    {
                        // Boss status depends on the room's action type, not on the entry, so
                        // every monster spawned in a Boss room is flagged and handed to the boss
                        // life bar.
                        obj.GetComponent<ActorBase>().isboss = true;
                        AutoGameControl.GetIns().uigame.bosslifeBar.SetBoss(obj);
                    }
                    else
                    {
                        obj.GetComponent<ActorBase>().isboss = false;
                    }

                    //计算怪物权重
                    float weight = obj.GetComponent<ActorBase>().monsterWeight;
                    // The added DeadReward takes the entry's reward type plus the monster type and
                    // level.
                    DeadReward rw = obj.AddComponent<DeadReward>();
                    rw.SetRewardInfor(loadlist[i].rewardtype, (int)loadlist[i].mtype, loadlist[i].level);

                    string sname = "room" + (int)actinfor.rect.x + (int)actinfor.rect.y;

                    obj.SetActive(false);

                    mlist.Add(obj);
                }
            }

            if (triggerPosType == MonsterTriggerPosType.Normal)
            {
                // Every branch draws from the same centre-area grid list and removes each cell it
                // uses, so no two monsters share a cell; the list must hold at least as many cells
                // as there are monsters.
                List<MapGird> poseList = mapCreater.GetGirdListInAction(actinfor, 1, ActionArea.Center);
                for (int i = 0; i < mlist.Count; i++)
                {
                    // Normal picks a random remaining cell; e.g. with 4 cells and 2 monsters, the
                    // second draw chooses among the 3 cells left.
                    int roldNum = Random.Range(0, poseList.Count);
                    mlist[i].transform.SetParent(child);
                    mlist[i].transform.position = poseList[roldNum].transform.position;
                    poseList.RemoveAt(roldNum);

                    GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().loadmonsterEff, mlist[i].transform.position, new Quaternion());
                    GameObject.Destroy(eff, 3f);
                }
            }
            else if (triggerPosType == MonsterTriggerPosType.Center)
            {
                List<MapGird> poseList = mapCreater.GetGirdListInAction(actinfor, 1, ActionArea.Center);
                for (int i = 0; i < mlist.Count; i++)
                {
                    // Center always takes the first remaining cell, filling cells in list order.
                    int roldNum = 0;
                    mlist[i].transform.SetParent(child);
                    mlist[i].transform.position = poseList[roldNum].transform.position;
                    poseList.RemoveAt(roldNum);

                    GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().loadmonsterEff, mlist[i].transform.position, new Quaternion());
                    GameObject.Destroy(eff, 3f);
                }
            }
            else if (triggerPosType == MonsterTriggerPosType.Corner)
            {
                List<MapGird> poseList = mapCreater.GetGirdListInAction(actinfor, 1, ActionArea.Center);
                for (int i = 0; i < mlist.Count; i++)
                {
                    // Corner always takes the last remaining cell, filling cells in reverse list
                    // order.
                    int roldNum = poseList.Count - 1;
                    mlist[i].transform.SetParent(child);
                    mlist[i].transform.position = poseList[roldNum].transform.position;
                    poseList.RemoveAt(roldNum);

                    GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().loadmonsterEff, mlist[i].transform.position, new Quaternion());
                    GameObject.Destroy(eff, 3f);
                }
            }
            else
            {
                // Any other position type falls back to the same random choice as Normal.
                List<MapGird> poseList = mapCreater.GetGirdListInAction(actinfor, 1, ActionArea.Center);
                for (int i = 0; i < mlist.Count; i++)
                {
                    int roldNum = Random.Range(0, poseList.Count);
                    mlist[i].transform.SetParent(child);
                    mlist[i].transform.position = poseList[roldNum].transform.position;
                    poseList.RemoveAt(roldNum);

                    GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().loadmonsterEff, mlist[i].transform.position, new Quaternion());
                    GameObject.Destroy(eff, 3f);
                }

            }
        }

        /// <summary>
        /// 开启逻辑
        /// </summary>
        public override void TriggerTurnOn()
        {
            LoadMonster();
            // The coroutine is started by name, so it can also be stopped by name; it is what
            // switches on the monsters that LoadMonster left inactive.
            StartCoroutine("LoadMonsterDelay", triggerObj);
        }

        /// <summary>
        /// 销毁逻辑
        /// </summary>
        public override void TriggerDestroy()
        {
            GameObject.Destroy(this.gameObject, 1.5f);
        }

        IEnumerator LoadMonsterDelay(GameObject target)
        {
            yield return new WaitForSeconds(0.7f);
            for (int i = 0; i < mlist.Count; i++)
            {
                // Each monster's AI target is read from triggerObj at this moment, after the wait,
                // and every monster needs an AIbase component.
                mlist[i].GetComponent<AIbase>().target = triggerObj;
                mlist[i].SetActive(true);
            }
        }
    }
}
