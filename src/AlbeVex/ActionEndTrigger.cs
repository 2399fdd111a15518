/*
 * Spawns the configured end effect at this trigger's spot, under the action creater, and later
 * tears it down. Particle children get about a second to fade, and then the trigger destroys
 * itself. TriggerTurnOn must run first, because only it sets eff.
 */
using UnityEngine;

namespace AlbeVex
{
	public class ActionEndTrigger : AutoTriggerBase 
	{
		public ActionCreater acreater;

		GameObject eff;

		public override void TriggerTurnOn()
		{
			eff=GameObject.Instantiate(AutoMapConfig.GetIns().cubeConfig.endEffect);
			eff.transform.parent=acreater.transform;
			eff.transform.position=transform.position;
		}

		public override void TriggerDestroy()
		{
			for(int i=0;i<eff.transform.childCount;i++)
			{
				if(eff.transform.GetChild(i).GetComponent<ParticleSystem>()!=null)
				{
					eff.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(true);
					GameObject.Destroy(eff.transform.GetChild(i).gameObject,1.0f);
				}
				else
					GameObject.Destroy(eff.transform.GetChild(i).gameObject);
			}
			// The children are unparented so that destroying eff doesn't take the fading particle
			// objects down with it.
			eff.transform.DetachChildren();
			GameObject.Destroy(eff);
			GameObject.Destroy(gameObject);
		}
	}

}
