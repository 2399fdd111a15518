/*
 * Keeps an actor's stats in a dictionary that InitData fills from the serialized fields when Awake
 * runs, and reads them back through GetActorAttribute, which applies the active buffs on top. Each
 * frame, Update counts down buff timers, removes expired buffs and sets the animator speed from
 * the AniSpeed stat. BeAttack turns a DamageData into lost life against the buffed defense, unless
 * the invincibility counter blocks it. It then updates the damage text and life bars and calls
 * Dead once life reaches zero. Dead drops rewards, spawns the death object and destroys the actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace AlbeVex
{
	//基础的角色行为基类

	public class ActorBase : MonoBehaviour {
		public string actorID;

		
		
		public GameObject deadAnim;//死亡之后的显示
		
		
		
		public  Animator m_animator;
		//分析基础值 把计算方式给分离出来
		[HideInInspector]
		public float m_currectLife;
		public float loadSize = 1;

		[SerializeField]
		protected float lifeBase = 10;
		
		[SerializeField]
		protected float defense = 1;
		
		
		
		[SerializeField]
		private float moveSpeed = 1f;
		
		[SerializeField]
		private float attackSpeed = 1f;
		
		[SerializeField]
		protected float damage = 1f;
		
		
		[SerializeField]
		private float damageRate = 1f;//伤害倍率
		//基础值可以通过函数计算出各种数值	主角和单位通用

		[SerializeField]
		private float cri = 5f;//暴击概率

		[SerializeField]
		private float cridmg = 150f;//暴击伤害

		[HideInInspector]
		public bool isSummon = false;//是否是小兵
		[HideInInspector]
		public bool isDead = false;
		[HideInInspector]
		public bool isboss = false;//是否是boss
		
		/// <summary>
		/// Stored stat values by type, before buffs; InitData seeds them from the serialized fields
		/// and SetActorAttribute changes them.
		/// </summary>
		protected Dictionary<BuffType,float>  m_attribute;
		/// <summary>
		/// Active buffs keyed by buffsid, so a second buff with the same id replaces the first
		/// instead of stacking.
		/// </summary>
		protected Dictionary<int,ActorBuff>  m_buffList;
		
		/// <summary>
		/// Ids of buffs that expired this frame, gathered so they can be removed after the loop
		/// over m_buffList ends.
		/// </summary>
		private ArrayList m_removekeylist;

		protected int m_baseLayer;

		public int monsterWeight = 10;

		protected int m_level = 0;

		public int BaseLayer {
			get {
				return m_baseLayer;
			}
			set {
				m_baseLayer = value;
			}
		}

		private Transform m_bufftrans;

		/// <summary>
		/// A counter rather than a flag, so overlapping invincibility sources nest: the actor stays
		/// invincible until every SetWudiAdd has a matching SetWudiDec.
		/// </summary>
		protected int m_actorwudi = 0;//无敌标记 --Add --Dec

		void Awake()
		{
			InitData();
		}
		
		/// <summary>
		/// Builds both dictionaries anew, so the Add calls cannot hit an existing key even if this
		/// runs again; it also records the current layer as BaseLayer.
		/// </summary>
		public virtual void InitData()
		{
			m_bufftrans = null;	//buff
			
			m_buffList = new Dictionary<int,ActorBuff>();
			m_buffList.Clear();
			
			m_attribute = new Dictionary<BuffType, float>();
			m_attribute.Clear();
			
			m_removekeylist = new ArrayList();

			
			m_attribute.Add(BuffType.Attack,damage);
			m_attribute.Add(BuffType.AttackRate,damageRate);
			
			m_attribute.Add(BuffType.ShootSpeed,attackSpeed);
			
			m_attribute.Add(BuffType.Life,lifeBase);
			
			m_attribute.Add(BuffType.Move,moveSpeed);


			m_attribute.Add(BuffType.Cri,cri);
			m_attribute.Add(BuffType.CriDmg,cridmg);


			m_attribute.Add(BuffType.AniSpeed,1.0f);

			m_attribute.Add(BuffType.Defense,defense);
			m_baseLayer = gameObject.layer;
			
			
		}
		
		// Update is called once per frame
		void Update () {
			
			UpdateActorBuff();
		}
		
		
		public virtual void Move(Vector3 move,float delta)
		{
			//基础属性移动
			Vector3 moveValue = move*GetActorAttribute(BuffType.Move);
			
			// Displacement is scaled by delta, but the animator gets the per-second speed: a move
			// of (1,0,0) with Move 3 sets moveSpeed to 3 whatever the frame time.
			transform.position += moveValue*delta;
			m_animator.SetFloat("moveSpeed", moveValue.magnitude);
		}
		
		
		
		public void SetMoveAnim(float movespeed)
		{
			m_animator.SetFloat("moveSpeed", movespeed);
		}
		
		
		public virtual void Turn(Vector3 actordir)
		{
			// A near-zero direction is ignored because LookRotation needs a non-zero vector; the
			// actor keeps its current facing.
			if(actordir.magnitude>0.001)
			{
				Quaternion q = Quaternion.LookRotation(actordir);
				
				transform.rotation = q;
			}
		}
		

		
		public virtual void BeAttack(DamageData damagenum)
		{

			// CalDamage fills calDamageValue using the buffed defense; a value of zero or below
			// gets past the invincibility check, so negative damage still raises life.
			damagenum.CalDamage(GetActorAttribute(BuffType.Defense),0);


			if(m_actorwudi>0&&damagenum.calDamageValue>0)
			{//无敌的目标受到伤害 这个伤害不能低于等于0
				return ;
			}

			// Life fractions before and after the hit feed the monster life bar: 8 of 10 life and
			// 3 damage give 0.8, then 0.5.
			float oldlifep = m_currectLife/GetActorAttribute(BuffType.Life);
			m_currectLife-=damagenum.calDamageValue;
			// Negative damage raises life, but never above the buffed Life maximum.
			if(m_currectLife>GetActorAttribute(BuffType.Life))m_currectLife =  GetActorAttribute(BuffType.Life);
			float lifep = m_currectLife/GetActorAttribute(BuffType.Life);

			//显示伤害
			
			if(isboss)
			{
				AutoGameControl.GetIns().uigame.ShowDamageText(gameObject,damagenum);
				AutoGameControl.GetIns().uigame.bosslifeBar.SetLiftBar(false);	//boss 血量条
			}
			else
			{
				AutoGameControl.GetIns().uigame.ShowDamageText(gameObject,damagenum);
				AutoGameControl.GetIns().uigame.ShowMonsterLifeBar(gameObject,oldlifep,lifep);//小怪血量条
			}
			
			if(m_currectLife<=0)
			{
				// isDead makes Dead run only once, even if more hits land before the deferred
				// Destroy takes effect at the end of the frame.
				if(isDead==false)
				{
					isDead=true;
					m_currectLife = 0;
					Dead(damagenum.damageVector);
				}
			}
			else
			{
			  
				// Only direct children receive PlayBeAttack; DontRequireReceiver lets children
				// without that method pass silently.
				for(int i=0;i<transform.childCount;++i)
				{
					transform.GetChild(i).SendMessage("PlayBeAttack",SendMessageOptions.DontRequireReceiver);
					
					
				}
			}
			
		}
		
		
		/// <summary>
		/// A new buff id spawns its effect as a child and stores the instance back in mb.effect; an
		/// existing id is replaced without spawning and keeps the effect already spawned for it.
		/// </summary>
		public void AddActorBuff(ActorBuff mb)
		{
			
			//buff分两种
			//一种是只需要处理数值的 无其他显示
			//带特效的buff  显示中间和地下特效
			if(!m_buffList.ContainsKey(mb.buffsid))
			{
				m_buffList.Add(mb.buffsid,mb);
				if(mb.effect!=null)
				{
					
					GameObject eff =  GameObject.Instantiate(mb.effect,Vector3.zero,Quaternion.identity);
					
					
					
					
					
					
					eff.transform.parent = this.gameObject.transform;
					
					eff.transform.localPosition = new Vector3(0,0,0);
					eff.transform.localRotation = Quaternion.identity;
					
					// The stored buff now holds the spawned instance, so RemoveActorBuff destroys
					// the child object and not the prefab reference.
					mb.effect=eff;
				}
				
				
			}
			else
			{
				mb.effect = m_buffList[mb.buffsid].effect;
				m_buffList[mb.buffsid] = mb;
			}
			
			
		}
		
		
		/// <summary>
		/// Unknown ids are ignored; a known id loses its effect child along with its entry.
		/// </summary>
		public void RemoveActorBuff(int sid)
		{
			if(m_buffList.ContainsKey(sid))
			{
				
				
				if(m_buffList[sid].effect!=null)
				{
					Destroy(m_buffList[sid].effect);//取消buff对象
				}
				m_buffList.Remove(sid);
			}
			
			
		}
		
		public void RemoveAllBuff()
		{
			foreach(ActorBuff abf in m_buffList.Values)
			{
				if(abf.effect!=null)
				{
					Destroy(abf.effect);//取消buff对象
				}
			}
			
			m_buffList.Clear();
			
		}
		
		public virtual void Dead(Vector3 vp)
		{//真正调用的dead函数
			// The reward drop and the boss kill count run only when a DeadReward component is
			// present, and the count is recorded only in Level mode.
			if(GetComponent<DeadReward>()!=null)
			{//掉装备的死亡行为
				
				GetComponent<DeadReward>().LoadReward();	//当当怪物死亡时
				
				if(isboss)//击杀boss的计数
				{
					if(AutoMapConfig.GetIns().GameMode == GameMode.Level)
					{
						GameManager.GetGameManager().SetBossDeadTime(actorID,1);
					}
				}
				
				
			}
			if(deadAnim!=null)
			{
				Vector3 p = transform.position;
				Quaternion q = transform.rotation;

				// The death object spawns at the actor's current pose and is pushed along the
				// killing hit's damageVector.
				GameObject deadObject =  Object.Instantiate(deadAnim,p,q);

				if(deadObject.GetComponent<DeadAnim>()!=null)
				{
					deadObject.GetComponent<DeadAnim>().SetDeadForce(vp);
					deadObject.GetComponent<DeadAnim>().SetDeadEffect();
					if(isboss)
					{
						deadObject.GetComponent<DeadAnim>().isboss = true;

						// For a boss, the camera swaps the dying actor for the death object at
						// weight 2, and the hero gets one invincibility increment.
						AutoGameControl.GetIns().heroCamera.RemoveTarget(this.gameObject);
						AutoGameControl.GetIns().heroCamera.SetTargetWeight(deadObject,2f);

						AutoGameControl.GetIns().currectHero.SetWudiAdd();//主角短暂无敌


					}
				}

				


			}
			// Runs on every path, so the actor is removed whether or not rewards or a death object
			// were set.
			Destroy(gameObject);
			
		}
		
		//计算基础值
		
		public float GetBaseAttribute(BuffType type)
		{
			// Reads the serialized fields directly, so it ignores SetActorAttribute changes and
			// buffs; types not listed give 0.
			float value = 0;
			switch(type)
			{
			case BuffType.Move:
				value = moveSpeed;
				break;
			case BuffType.Attack:
				value = damage;
				break;
			case BuffType.AttackRate:
				value = damageRate;
				break;
			case BuffType.ShootSpeed:
				value = attackSpeed;
				break;
			case BuffType.Life:
				value = lifeBase;
				break;
			case BuffType.Defense:
				value = defense;
				break;
			case BuffType.Cri:
				value = cri;
				break;
			case BuffType.CriDmg:
				value = cridmg;
				break;
			case BuffType.AniSpeed:
				value = 1f;
				break;
			default:
				break;
			}
			
			return value;
		}
		
		public void SetActorAttribute(BuffType type,float value)
		{
			if(m_attribute.ContainsKey(type))
			{
				m_attribute[type] = value;
			}
			else
			{
				m_attribute.Add(type,value);//该处意味着表中的数值始终保持有的状态
			}
		}
		
		/// <summary>
		/// All Add buffs for the type are summed before any Mul buff multiplies, so the order buffs
		/// were added does not matter: base 10 with +5 and ×1.5 gives (10+5)×1.5 = 22.5, not 16.5.
		/// A missing type starts from 0, and nobuff returns the stored value alone.
		/// </summary>
		public float GetActorAttribute(BuffType type,bool nobuff=false)
		{
			float value = 0;
			if(m_attribute.ContainsKey(type))
			{
				value = m_attribute[type];
			}
			else
			{
				value = 0;
			}

			if(nobuff)
			{
				return value;
			}			
			
			//计算BUFF后的基数
			foreach(ActorBuff buff in m_buffList.Values)
			{
				if(buff.buffType == type&&buff.addtype == AddType.Add )
				{
					//默认使用的加值buff
					value += buff.value;
				}
			}
			
			//计算BUFF后的比率
			foreach(ActorBuff buff in m_buffList.Values)
			{
				if(buff.buffType == type&&buff.addtype == AddType.Mul )
				{
					value *= buff.value;
				}
			}
			
			return value;
		}



		public void UpdateActorBuff()
		{
			//逐帧去掉所有的buff的倒计时
			foreach(ActorBuff buff in m_buffList.Values)
			{
				// Only buffs with positive time count down; a buff added with time 0 or less never
				// expires and stays until it is removed directly.
				if(buff.buffTime>0)
				{
					buff.buffTime-=Time.deltaTime;
					if(buff.buffTime<=0)
					{//加入待删除队列
						
						m_removekeylist.Add(buff.buffsid);
					}
				}
			}
			// Removal waits until the loop above ends, because changing the dictionary while
			// enumerating its Values throws.
			foreach(int sid in m_removekeylist)
			{
				RemoveActorBuff(sid);
			}	//删除可删除队列
			m_removekeylist.Clear();
			
			if(m_animator!=null)
			{
				// Animator speed follows the AniSpeed stat every frame, so speed buffs take effect
				// without any other call.
				m_animator.speed = GetActorAttribute(BuffType.AniSpeed);
			}
			
		}
		
		/// <summary>
		/// A particle system stops emitting and is destroyed after 0.8 s so live particles can
		/// finish. Other nodes recurse into their children first, then detach them, so a particle
		/// child on a delayed destroy is not removed with its parent.
		/// </summary>
		public void DestroyEffect(Transform eff)
		{//递归删除
			if(eff.GetComponent<ParticleSystem>()!=null)
			{
				eff.GetComponent<ParticleSystem>().Stop(true);
				Destroy(eff.gameObject,0.8f);
			}
			else
			{
				if(eff.childCount>0)
				{
					for(int i=0;i<eff.childCount;i++)
					{
						DestroyEffect(eff.GetChild(i));
					}
				}
				eff.DetachChildren();
				Destroy(eff.gameObject);
			}
		}
		
		//buff需要加在这里
		public Transform GetDebuffTrans()
		{
			// Created on first use as a child at the actor's origin, then reused.
			if(m_bufftrans == null)
			{
				m_bufftrans = new GameObject("bufftrans").transform;
				//加给自己
				m_bufftrans.SetParent(transform);
				m_bufftrans.localPosition = Vector3.zero;
				m_bufftrans.localRotation = Quaternion.identity;
				
			}
			return m_bufftrans;
		}
		
		//删除所有附加的debuff
		public void RemoveAllDebuff()
		{
			if(m_bufftrans == null)return;
			
			//所有的附加的东西全部删除
			
			for(int i =0;i<m_bufftrans.childCount;++i)
			{
				Destroy(m_bufftrans.GetChild(i).gameObject);
			}
			// Destroy is deferred to the end of the frame, so detaching makes childCount zero at
			// once for code that runs afterwards.
			m_bufftrans.DetachChildren();
		}

		public virtual void ResetAttribute(int index,int level)
		{
			// The base version only stores the level.
			m_level = level;
		}
		public int GetLevel()
		{
			return m_level;
		}

		public void SetWudiAdd()
		{
			m_actorwudi++;
		}
		public void SetWudiDec()
		{
			m_actorwudi--;
		}


		
	}
}
