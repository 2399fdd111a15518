/*
 * Spawns a monster at this point. It waits an optional delay, shows a spawn effect that lives 3
 * seconds and waits effectDelay. It then creates the monster from loadinfor with its level, reward
 * and attack target, and the loader destroys itself.
 */
using UnityEngine;
using System.Collections;

namespace AlbeVex
{
	public class ObjLoader : MonoBehaviour
	{
		public GameObject loadeffect;
		public float loadDelay;
		public float effectDelay;
		public MonsterLoadInofr loadinfor;
		public GameObject attackTarget;

		void Start()
		{
			StartCoroutine ("LoadTargetObj");
		}

		IEnumerator LoadTargetObj()
		{
			if (loadDelay > 0) {
				yield return new WaitForSeconds (loadDelay);
			}

			GameObject eff = Object.Instantiate (loadeffect);
			eff.transform.position = this.transform.position;
			Object.Destroy (eff, 3f);

			yield return new WaitForSeconds (effectDelay);

			GameObject mst = Object.Instantiate (loadinfor.monster, this.transform.position,new Quaternion());
			// Boss handling is split: the monster type only adds camera weight, while the reward
			// type below decides isboss and the boss life bar.
			if (loadinfor.mtype == MonsterType.Boss) {
				AutoGameControl.GetIns ().heroCamera.SetTargetWeight (mst, 0.5f);
			}
			mst.GetComponent<ActorBase> ().ResetAttribute ((int)loadinfor.mtype, loadinfor.level);
			// Placed beside the loader under the same parent, keeping its world position.
			mst.transform.SetParent (this.transform.parent,true);

			float rewardValue = mst.GetComponent<ActorBase> ().monsterWeight;

			DeadReward dr = mst.AddComponent<DeadReward> ();
			dr.SetRewardInfor(loadinfor.rewardtype,(int)loadinfor.mtype,loadinfor.level);
			mst.GetComponent<AIbase> ().target = attackTarget;

			if(loadinfor.rewardtype == RewardType.BossMonster || loadinfor.rewardtype == RewardType.BossMonster_First || loadinfor.rewardtype == RewardType.BossMonster_Challenge){
				mst.GetComponent<ActorBase>().isboss = true;
				AutoGameControl.GetIns().uigame.bosslifeBar.SetBoss(mst);
			}else{
				mst.GetComponent<ActorBase>().isboss = false;
			}
			Object.Destroy (this.gameObject);
		}
	}
}
