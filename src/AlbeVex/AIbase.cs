using UnityEngine;

namespace AlbeVex
{
	/// <summary>
	/// Base for enemy AI; subclasses fill in InitData and the state hooks, and the fields are
	/// timing and range settings in seconds and world units.
	/// </summary>
	public class AIbase : MonoBehaviour {
		
		
		public GameObject target;
		
		
		
		protected Animator animator;
		
		//重新检查时间间隔
		public float reCheckDelay=1f;
		//攻击类型数量 1-多个1
		public int attackTypeNumber=1;
		//单位攻击间隔
		public float attackDelay = 2.1f;
		//单位攻击距离
		public float attackStopDistance = 2f;
		//单位站定范围内随机范围
		public float standRound = 3f;
		//单位原地站定时间
		public float standDelay = 3f;
		//单位原地站定半径内的随机移动时间
		public float roundMoveDelay = 3f;
		//检查状态时间
		
		public float moveStateCheckDelay = 4f;
		
		void Awake()
		{

			
			// The Animator is fetched before InitData so subclasses may use it there.
			animator = GetComponent<Animator>();
			InitData();
			
			
			
			
		}
		
		public virtual void InitData()
		{
			
		}
		
		public virtual void GotoNextState(ActorState currectState)
		{
			
		}
		
		public virtual void StateTimeCheck(ActorState currectState)
		{
			
		}

		/// <summary>
		/// Shows the shield.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public virtual void ShowShield(bool show)
		{

		}
	}





}
