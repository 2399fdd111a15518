/*
 * Spawns monsters through ObjLoader objects placed under child once the trigger is turned on.
 * InitMonster fills loadlist from launchTrans.monsterlist, or from a default set of four tiers,
 * and sets each entry's reward from its monsterWeight. TriggerTurnOn starts HoldLoadMonster, which
 * first waits for loadDelay; the wait ends early when actioncreater reports no monsters alive. It
 * then spawns in batches while fewer than 10 monsters are alive and sets hasLoadAll when done.
 * InitMonster must run before turn-on, because loadlist sets both the number of spawns and where
 * they go.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

namespace AlbeVex
{
    public class ActionMonsterTrigger : AutoTriggerBase
    {
        public ActionCreater actioncreater;
        public TriggerArea launchTrans;
        List<GameObject> mlist;
        public List<MonsterLoadInofr> loadlist = new List<MonsterLoadInofr>();
        /// <summary>
        /// Set to true once every entry in loadlist has been spawned.
        /// </summary>
        public bool hasLoadAll;
        public override void TriggerTurnOn()
        {
            // Started by name, so StopCoroutine("HoldLoadMonster") can halt it.
            StartCoroutine("HoldLoadMonster");
        }
        public override void TriggerDestroy()
        {
            Destroy(gameObject, 1.5f);
        }
        public void InitMonster()
        {
            List<GameObject> monsters = new List<GameObject>();
            monsters.Clear();
            List<MonsterType> levels = new List<MonsterType>();
            levels.Clear();
            for (int i = 0; i < launchTrans.monsterlist.Length; i++)
            {
                monsters.Add(AutoMapConfig.GetIns().GetMonster(launchTrans.monsterlist[i]));
                levels.Add(launchTrans.monsterlist[i]);
            }
            // An empty monsterlist falls back to one each of Low, Poor, Normal and Elite. The
            // levels list stays index-aligned with monsters.
            if (monsters.Count == 0)
            {
                monsters.Add(AutoMapConfig.GetIns().GetMonster(MonsterType.Low));
                monsters.Add(AutoMapConfig.GetIns().GetMonster(MonsterType.Poor));
                monsters.Add(AutoMapConfig.GetIns().GetMonster(MonsterType.Normal));
                monsters.Add(AutoMapConfig.GetIns().GetMonster(MonsterType.Elite));
                levels.Add(MonsterType.Low);
                levels.Add(MonsterType.Poor);
                levels.Add(MonsterType.Normal);
                levels.Add(MonsterType.Elite);
            }
            loadlist.Clear();
            for (int i = 0; i < monsters.Count; i++)
            {
                MonsterLoadInofr mlf = new MonsterLoadInofr();
                mlf.monster = monsters[i];
                mlf.level = AutoMapConfig.GetIns().MonsterLevel;
                mlf.mtype = levels[i];
                mlf.number = 1;

                // Weight above 99 means boss, 50 to 99 means elite, and the rest are normal. For
                // example, weight 60 gives ElitMonster with rewardNum 60. In Level mode, a boss
                // whose dead time is 0 gets the first-kill reward.
                if (mlf.monster.GetComponent<ActorBase>().monsterWeight > 99)
                {
                    if (AutoMapConfig.GetIns().GameMode == GameMode.Level)
                    {
                        if (GameManager.GetGameManager().GetBossDeadTime(mlf.monster.GetComponent<ActorBase>().actorID) == 0)
                        {
                            mlf.rewardtype = RewardType.BossMonster_First;
                        }
                        else
                        {
                            mlf.rewardtype = RewardType.BossMonster;
                        }
                    }
                    else if (AutoMapConfig.GetIns().GameMode == GameMode.Challenge)
                    {
                        mlf.rewardtype = RewardType.BossMonster_Challenge;
                    }
                    else
                    {
                        mlf.rewardtype = RewardType.BossMonster;
                    }


                }
                else if (mlf.monster.GetComponent<ActorBase>().monsterWeight > 49)
                {
                    mlf.rewardtype = RewardType.ElitMonster;
                }
                else
                {
                    mlf.rewardtype = RewardType.NormalMonster;
                }
                mlf.rewardNum = mlf.monster.GetComponent<ActorBase>().monsterWeight;
                loadlist.Add(mlf);
            }
        }
        /// <summary>
        /// Sums the number field of every entry; each entry built by InitMonster has 1, so this
        /// equals the entry count.
        /// </summary>
        public int GetLoadNum()
        {
            int num = 0;
            for (int i = 0; i < loadlist.Count; i++)
            {
                num += loadlist[i].number;
            }
            return num;
        }
        /// <summary>
        /// Maps a flat spawn index to a loadlist entry using running totals. With numbers [2, 1,
        /// 3], index 2 first passes the total of 2, then falls below 3, so it uses entry 1. An
        /// index at or past the total spawns nothing.
        /// </summary>
        void LoadMonster(int index)
        {
            int nindex = 0;
            for (int i = 0; i < loadlist.Count; i++)
            {
                nindex += loadlist[i].number;
                if (index < nindex)
                {
                    GameObject cmonster = new GameObject("monsterLoader");
                    cmonster.transform.SetParent(child);
                    cmonster.AddComponent<ObjLoader>().loadinfor = loadlist[i];
                    cmonster.GetComponent<ObjLoader>().loadeffect = AutoMapConfig.GetIns().loadmonsterEff;
                
                    cmonster.GetComponent<ObjLoader>().loadDelay = 0;
                    cmonster.GetComponent<ObjLoader>().effectDelay = 0.7f;
                    cmonster.GetComponent<ObjLoader>().attackTarget = triggerObj;
                    cmonster.transform.SetParent(child);

                    // Cycles through launchTrans's child points; with 3 points, index 4 uses point
                    // 1. With no points, it falls back to this trigger's own position. In both
                    // point modes the spawn is lowered by 0.5.
                    if (launchTrans.triggerLoadType == MonsterLoadType.OneByOnePoint)
                    {
                        Vector3 cpos = this.transform.position;
                        if (launchTrans.transform.childCount > 0)
                        {
                            cpos = launchTrans.transform.GetChild(index % launchTrans.transform.childCount).position;
                        }
                        cpos.y = cpos.y - 0.5f;
                        cmonster.transform.position = cpos;
                    }
                    else if (launchTrans.triggerLoadType == MonsterLoadType.RandomPoint)
                    {
                        Vector3 cpos = this.transform.position;
                        if (launchTrans.transform.childCount > 0)
                        {
                            cpos = launchTrans.transform.GetChild(Random.Range(0, launchTrans.transform.childCount)).position;
                        }
                        cpos.y = cpos.y - 0.5f;
                        cmonster.transform.position = cpos;
                    }
                    else if (launchTrans.triggerLoadType == MonsterLoadType.RoundTarget)
                    {
                        Vector3 dpos = new Vector3(0, 0, launchTrans.radius);
                        // Spaces spawns evenly on a circle around triggerObj using integer
                        // degrees. With 4 in total, the angles are 0, 90, 180 and 270; with 7,
                        // index 1 gets 51°.
                        dpos = Quaternion.Euler(0, index * 360 / GetLoadNum(), 0) * dpos;
                        NavMeshHit hit;
                        // Snaps the point to the nearest NavMesh location within radius on any
                        // area (mask -1). If none is found, the raw circle point is used.
                        if (NavMesh.SamplePosition(triggerObj.transform.position + dpos, out hit, launchTrans.radius, -1))
                        {
                            cmonster.transform.position = hit.position;
                        }
                        else
                        {
                            cmonster.transform.position = triggerObj.transform.position + dpos;
                        }

                    }
                    // Stops after one spawn, so each call creates exactly one loader.
                    break;
                }
            }
        }
        IEnumerator HoldLoadMonster()
        {
            // An empty object under child that exists only while this coroutine is loading.
            GameObject tempobj = new GameObject();
            tempobj.transform.SetParent(child);
            if (launchTrans.loadDelay > 0.00001f)
            {
                float dl = 0;
                while (dl < launchTrans.loadDelay)
                {
                    if (actioncreater.GetCurrectMonsterNumber() > 0)
                    {
                        dl += Time.deltaTime;
                        yield return null;
                    }
                    else
                    {
                        // With no monsters alive, dl is pushed past loadDelay so the wait ends
                        // without another frame.
                        dl = launchTrans.loadDelay + Time.deltaTime;
                    }
                }
            }
            
            Debug.Log("LoadMonster");
            mlist = new List<GameObject>();
            mlist.Clear();
            int loadnum = 0;
            int totalnum = GetLoadNum();
            while (loadnum < totalnum)
            {
                // The cap of 10 is checked once per batch. With 9 alive and a loadNumber of 3, the
                // count can reach 12. Indices that run past totalnum inside a batch spawn nothing.
                if (actioncreater.GetCurrectMonsterNumber() < 10)
                {
                    // At least one spawn per batch, so the loop always moves forward even when
                    // loadNumber is zero.
                    for (int i = 0; i < Mathf.Max(1, launchTrans.loadNumber); i++)
                    {
                        LoadMonster(loadnum);
                        loadnum++;
                    }
                }
                // With no refreshDelay the loop still waits a frame, so a full field cannot freeze it.
                if (launchTrans.refreshDelay > 0.0001f)
                {
                    yield return new WaitForSeconds(launchTrans.refreshDelay);
                }
                else
                {
                    yield return null;
                }
            }

            Object.Destroy(tempobj);
            hasLoadAll = true;
        }
    }
}
