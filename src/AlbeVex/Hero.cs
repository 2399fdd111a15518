/*
 * Drives the player character each frame. Update applies buffs, then UpdateActor turns the input
 * fields into velocity-based movement, aim direction, shooting-state changes and body facing, and
 * LateUpdate runs the firing step for the current shooting state. Equipped guns are instantiated
 * as children named "weapon" under the hand and shoulder anchors, and the firing, reload and UI
 * methods look them up there each time instead of keeping references. The weapon list and selected
 * index live in the game manager: looting, swapping and resetting write them back, then rebuild
 * the gun objects, skill bars, attack attributes and clip display. Damage, death, revival and
 * level-up recompute life and refresh the life bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace AlbeVex
{
    /// <summary>
    /// 角色实体
    /// </summary>
    public class Hero : ActorBase
    {
        #region 英雄属性
        public string heroname;//名称
        /// <summary>
        /// When true, ChangeWeapon puts a second copy of a One_Hand gun on that gun's second
        /// anchor.
        /// </summary>
        public bool canDoubleGun=true;//双枪
        public Sprite icon;//技能
        public Sprite slashIcon;//转身技能
        public Sprite slashPic;//转身技能图标
        public SkillBase skill;//默认技能
        public AfterImageEffects aftereff;//残影效果
        public HeroCanvas heroCanvas;//头顶显示
        /// <summary>
        /// Acceleration factor in Move: the target velocity times delta times this value is added
        /// each frame before the horizontal speed is capped.
        /// </summary>
        public float moveAddSpeed;
        public int lootGunNumber = 2;
        public int[] passiveSkills;//被动技能
        /// <summary>
        /// Indexed by gunType in ShakeGun, so each array needs an entry for every hold type value a
        /// gun can report.
        /// </summary>
        public Transform[] leftGunIK;//握枪反动动作
        public Transform[] rightGunIK;//握枪反动动作
        public Transform m_leftHand;//左手装备武器
        public Transform m_rightHand;//右手装备武器
        public Transform m_shold;//肩膀部分
        /// <summary>
        /// Filled in Start from the game control's gameplay UI. SwapWeapon, BeAttack, Revive and
        /// LevelUp use it without a null check, so they expect Start to have run.
        /// </summary>
        [HideInInspector]
        UIGamePlay uigameplay;
        #endregion
        #region 差分结果
        [HideInInspector]
        public ShootState shootState;//射击状态
        [HideInInspector]
        public Vector3 m_lookdir;
        [HideInInspector]
        public Vector3 m_targetDir;
        [HideInInspector]
        public bool m_isShoot;//是否射击
        [HideInInspector]
        public Vector3 MoveInput;//移动数据
        [HideInInspector]
        public Vector3 ShootInput;//锁定的目标
        [HideInInspector]
        public bool ShootEnter;//射击开关
        [HideInInspector]
        public Vector3 SkillInput;
        [HideInInspector]
        public bool SkillEnter;//技能开关
        [HideInInspector]
        public SkillBase UseSkill;
        #endregion
        /// <summary>
        /// 射击计数
        /// </summary>
        int m_shootIndex;
        /// <summary>
        /// 当前弹夹数量
        /// </summary>
        private int m_currectClipNumber;
        /// <summary>
        /// 武器类型
        /// </summary>
        private int m_gunType;
        /// <summary>
        /// Setting this also pushes the value to the animator's gunType float. The same value
        /// indexes the IK arrays in ShakeGun.
        /// </summary>
        public int gunType
        {
            get { return m_gunType; }
            set
            {
                m_gunType = value;
                m_animator.SetFloat("gunType", m_gunType);
            }
        }
        /// <summary>
        /// Hide counter. Each SetWeaponShow(false) raises it and each SetWeaponShow(true) lowers
        /// it. Guns are visible only while it is zero or below, so nested hides need a matching
        /// number of shows.
        /// </summary>
        private int m_weaponShowFlag;

        #region 逻辑控制
        /// <summary>
        /// Time budget for ShootEnd, taken from the current gun's shot time when aim input is
        /// released.
        /// </summary>
        private float m_waittime;
        /// <summary>
        /// Fire delay accumulated during ShootEnd and compared against m_waittime each LateUpdate.
        /// </summary>
        private float m_waitdelay;

        void Awake()
        {
            m_shootIndex = 0;
            shootState = ShootState.Hold;
            isDead = false;
            InitData();
            GetComponent<NavMeshAgent>().speed = GetActorAttribute(BuffType.Move);
            // Builds the selected gun under the anchors during Awake, so Start can already find it
            // when it refreshes the clip bar and starts a reload.
            ResetWeapon();
            ResetAttribute(0, GameManager.GetGameManager().GetPlayerLevel());
            // Aim starts along the current facing, so the first ShootUpdate has no rotation to
            // ease through.
            m_targetDir = this.transform.forward;
            m_lookdir = m_targetDir;
            m_isShoot = false;
        }
        void Start()
        {
            uigameplay = AutoGameControl.GetIns().uigame;
            // The afterimage starts off. ShowAfterEffect switches it on for a timed span.
            aftereff._OpenAfterImage = false;

            // m_currectClipNumber is still zero here. ReloadGun puts the state in Reload, so the
            // hero cannot fire until OnReloadGun fills the count and returns to Hold.
            RefreshClipsUI();
            ReloadGun();
            if (uigameplay != null)
            {
                uigameplay.skillBar1.SetSkillInfor(skill, skill.MaxNum);
            }
        }

        private void Update()
        {
            UpdateActorBuff();
            UpdateActor();
        }
        #endregion

        #region 角色换枪
        /// <summary>
        /// 拾取武器
        /// </summary>
        /// <param name="wp"></param>
        public void LootWeapon(Weapon wp)
        {
            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            // With fewer than two guns, the new one is appended and selected. With two, the
            // selected gun is dropped as a pickup and replaced in place. Example: list [A,B] with
            // index 1 drops B, giving [A,new] with index 1.
            if (gunList.Count < 2)
            {
                gunList.Add(wp);
                currectgun = gunList.Count - 1;
            }
            else
            {
                DropWeapon(gunList[currectgun]);
                gunList[currectgun] = wp;
            }
            ChangeWeapon(gunList[currectgun]);
            ChangeSkill(gunList[currectgun], 0);//换枪就更换技能，会刷新技能冷却
            // The edited list and index are stored before the refresh calls below, because
            // ResetAttackAtt reads the current gun back from the game manager.
            GameManager.GetGameManager().SetPlayerEquepWeaponList(gunList);
            GameManager.GetGameManager().SetPlayerWeaponIndex(currectgun);
            AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
            //refresh
            ResetAttackAtt();
            RefreshClipsUI();
            // Looting always starts a reload, so the clip count for the new gun comes from
            // OnReloadGun.
            ReloadGun();
        }
        /// <summary>
        /// Same flow as LootWeapon, except the replaced gun is not dropped as a pickup and
        /// ChangeSkill gets 1 instead of 0.
        /// </summary>
        public void TestChangeWeapon(Weapon wp)
        {
            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            if (gunList.Count < 2)
            {
                gunList.Add(wp);
                currectgun = gunList.Count - 1;
            }
            else
            {
                gunList[currectgun] = wp;
            }
            ChangeWeapon(gunList[currectgun]);
            ChangeSkill(gunList[currectgun], 1);
            GameManager.GetGameManager().SetPlayerEquepWeaponList(gunList);
            GameManager.GetGameManager().SetPlayerWeaponIndex(currectgun);
            AutoGameControl.GetIns().uigame.SwapBtnShowCheck();
            //refresh
            ResetAttackAtt();
            RefreshClipsUI();
            ReloadGun();
        }
        /// <summary>
        /// 丢弃武器
        /// </summary>
        /// <param name="wp"></param>
        public void DropWeapon(Weapon wp)
        {
            // Spawns a pickup carrying the given weapon data at the hero's position. It is
            // parented under the game's loot container with its world position kept.
            GameObject lootobj = Instantiate(RewardConfig.GetIns().gunLoot);
            lootobj.GetComponent<AutoGunLoot>().weapon = wp;
            lootobj.transform.position = this.transform.position;
            lootobj.transform.SetParent(AutoGameControl.GetIns().lootTrans, true);
        }
        /// <summary>
        /// 交换
        /// </summary>
        /// <param name="index"></param>
        public void SwapWeapon(int index)
        {
            // Ignored while the animator's reloadAim float is non-zero. index must be a valid
            // position in the stored list, and choosing the already selected index does nothing.
            if (m_animator.GetFloat("reloadAim") != 0) { return; }

            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            if (index != currectgun)
            {
                currectgun = index;
                GameManager.GetGameManager().SetPlayerWeaponIndex(currectgun);
                ChangeWeapon(gunList[currectgun]);
                ChangeSkill(gunList[index],0);//换枪就更换技能，会刷新技能冷却
                ResetAttackAtt();
                RefreshClipsUI();
                ReloadGun();
                uigameplay.gunMiniInfor.SetInforColor();
                // Reports the swap with the new gun's id, base level, star level and gun level as
                // text.
                TrackingManager.GetIns().SwapGun(gunList[currectgun].gunID, gunList[currectgun].baseLevel, gunList[currectgun].starLevel, "" + gunList[currectgun].gunLevel);
            }
        }
        /// <summary>
        /// 重置武器
        /// </summary>
        public void ResetWeapon()
        {
            // Rebuilds the selected gun and its skill bars from the stored list and index and
            // recomputes attack attributes. Unlike loot and swap, it does not refresh the clip bar
            // or start a reload.
            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            ChangeWeapon(gunList[currectgun]);
            ChangeSkill(gunList[currectgun], 1);//初始化，会把技能1给保留
            ResetAttackAtt();
        }
        public void ClearWeapon()
        {
            ClearWeapon(m_rightHand);
            ClearWeapon(m_leftHand);
            ClearWeapon(m_shold);
        }
        public void ClearWeapon(Transform hand)
        {
            // Destroy takes effect only at the end of the frame, so childCount does not shrink
            // inside this loop. DetachChildren then unparents them at once, so the childCount and
            // Find("weapon") checks elsewhere see only a gun added in the same frame.
            for (int i = 0; i < hand.childCount; i++)
            {
                Destroy(hand.GetChild(i).gameObject);
            }
            hand.DetachChildren();
        }
        /// <summary>
        /// 更换武器
        /// </summary>
        /// <param name="wpinfor"></param>
        public void ChangeWeapon(Weapon wpinfor)
        {
            // All three anchors are emptied first, so the anchor lookups afterward find only the
            // guns created here.
            ClearWeapon();
            // The prefab path comes from the gun id. The levels are copied onto each new instance,
            // while the anchor, hold type and size are read from the prefab asset.
            GameObject weaponbase = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(wpinfor.gunID)) as GameObject;
            GameObject weapon = Instantiate(weaponbase);
            weapon.GetComponent<GunAttribute>().GunStarLevel = wpinfor.starLevel;
            weapon.GetComponent<GunAttribute>().GunLevel = wpinfor.gunLevel;
            WeaponAnchor type = weaponbase.GetComponent<GunAttribute>().firstAnchor;
            AddWeapon(type, weapon,false);
            gunType = (int)weapon.GetComponent<GunAttribute>().gunHoldType;
            // Small guns (One_Hand) are held in pairs when allowed: a second copy with the same
            // levels goes to the second anchor as the off hand.
            if (canDoubleGun)
            {
                if (weaponbase.GetComponent<GunAttribute>().gunSize == GunSize.One_Hand)
                {
                    type = weaponbase.GetComponent<GunAttribute>().secondAnchor;
                    GameObject weapon2 = Instantiate(weaponbase);
                    weapon2.GetComponent<GunAttribute>().GunStarLevel = wpinfor.starLevel;
                    weapon2.GetComponent<GunAttribute>().GunLevel = wpinfor.gunLevel;
                    AddWeapon(type, weapon2, true);
                }
            }
             m_animator.SetFloat("gunType", m_gunType);
        }
        public void ResetGunType()
        {
            // Loads the prefab of the stored current weapon again to restore the hold type without
            // rebuilding the gun objects.
            GameObject weaponbase = Resources.Load(GameManager.GetGameManager().GetGunPrefebString(GetCurrectWeapon().gunID)) as GameObject;
            gunType = (int)weaponbase.GetComponent<GunAttribute>().gunHoldType;
        }
        /// <summary>
        /// 将武器放到对应的位置
        /// </summary>
        /// <param name="type"></param>
        /// <param name="weapon"></param>
        public void AddWeapon(WeaponAnchor type, GameObject weapon,bool isOffhand)
        {
            // Right hand and shoulder both give hand index 1 and the left hand gives 2. ShakeGun
            // uses the same 1/2 convention to choose the right or left IK set.
            Transform parentoftf = null;
            int handindex = 0;
            switch (type)
            {
                case WeaponAnchor.Right_hand:
                    parentoftf = m_rightHand;
                    handindex = 1;
                    break;
                case WeaponAnchor.Left_hand:
                    parentoftf = m_leftHand;
                    handindex = 2;
                    break;
                case WeaponAnchor.Right_shold:
                    parentoftf = m_shold;
                    handindex = 1;
                    break;
            }
            // An anchor value not handled above leaves the instance unparented at its spawn
            // position.
            if (parentoftf != null)
            {
                // The name must be "weapon", because every lookup of equipped guns uses
                // Find("weapon") on the anchors.
                weapon.name = "weapon";
                weapon.transform.SetParent(parentoftf);
                // The local pose is zeroed so the gun snaps onto the anchor.
                weapon.transform.localPosition = new Vector3();
                weapon.transform.localEulerAngles = new Vector3();
                weapon.transform.localScale = new Vector3(1, 1, 1);
                weapon.GetComponent<GunAttribute>().HandIndex = handindex;
            }
        }
        public void ChangeSkill(Weapon wp,int cooldown)
        {
            // A skill id below zero hides the matching bar. The cooldown argument goes straight to
            // the bar, except for the first skill in tutorial mode, which gets the skill's MaxNum
            // instead. Example: skillID1 of -1 hides skillbar2.
            if (wp.skillID1 >= 0)
            {
                AutoGameControl.GetIns().uigame.skillbar2.gameObject.SetActive(true);
                SkillBase skill = SkillConfig.GetIns().skillList[wp.skillID1].GetComponent<SkillBase>();
                if (AutoMapConfig.GetIns().GameMode == GameMode.Tutorial)
                {
                    AutoGameControl.GetIns().uigame.skillbar2.SetSkillInfor(skill, skill.MaxNum);
                }
                else
                {
                    AutoGameControl.GetIns().uigame.skillbar2.SetSkillInfor(skill, cooldown);
                }
            }
            else
            {
                AutoGameControl.GetIns().uigame.skillbar2.gameObject.SetActive(false);
            }
            if (wp.skillID2 >= 0)
            {
                AutoGameControl.GetIns().uigame.skillbar3.gameObject.SetActive(true);
                SkillBase skill = SkillConfig.GetIns().skillList[wp.skillID2].GetComponent<SkillBase>();
                AutoGameControl.GetIns().uigame.skillbar3.SetSkillInfor(skill, cooldown);
            }
            else
            {
                AutoGameControl.GetIns().uigame.skillbar3.gameObject.SetActive(false);

            }
        }
        #endregion

        public void SetShootSpeed(float shootdelay)
        {
            m_animator.SetBoneLocalRotation(HumanBodyBones.Spine, Quaternion.Euler(45, 0, 0));
            Quaternion newQuaternion = Quaternion.AngleAxis(45, new Vector3(0, 1, 0));
            Debug.Log(m_animator.bodyRotation);
        }
        public void StopShoot()
        {
            // Calls CloseFire on every anchor that holds a gun. Unlike WeaponCloseFire, it does
            // not move the shot index or spend from the clip count.
            if (m_rightHand.childCount > 0)
            {
                m_rightHand.Find("weapon").GetComponent<GunShootBase>().CloseFire(gameObject);
            }
            if (m_leftHand.childCount > 0)
            {
                m_leftHand.Find("weapon").GetComponent<GunShootBase>().CloseFire(gameObject);
            }
            if(m_shold.childCount > 0)
            {
                m_shold.Find("weapon").GetComponent<GunShootBase>().CloseFire(gameObject);
            }
        }
        #region 移动
        public void Shoot(Vector3 shootvp, bool isShoot)
        {
            // A dead hero clears the aim target and the shooting flag, so ShootUpdate falls back
            // to the current facing.
            if (isDead == true) {
                m_isShoot = false;
                m_targetDir = new Vector3();
                return;
            }
            m_isShoot = isShoot;
            // Aim input sets both the target and the look direction at once. Releasing clears only
            // the target, so m_lookdir stays where it was.
            if (m_isShoot)
            {
                m_targetDir = shootvp.normalized;
                m_lookdir = shootvp.normalized;
            }
            else
            {
                m_targetDir = new Vector3();
            }
        }
        /// <summary>
        /// 动作更新
        /// </summary>
        public void UpdateAnim()
        {

        }
        /// <summary>
        /// 移动功能
        /// </summary>
        /// <param name="move"></param>
        /// <param name="delta"></param>
        public override void Move(Vector3 move, float delta)
        {
            if (isDead == true) { return; }
            // No movement while the base layer is in the state named "New State".
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("New State")) { return; }
            // Horizontal velocity accelerates toward the input direction and vertical velocity is
            // kept. Example: Move attribute 6, input (1,0,0), delta 0.02, moveAddSpeed 10 and no
            // velocity give an added (1.2,0,0). After five such frames the speed reaches 6.
            Vector3 fdir = move * GetActorAttribute(BuffType.Move);
            Vector3 moveSpeed = GetComponent<Rigidbody>().velocity;
            Vector3 moveXZ = new Vector3(moveSpeed.x, 0, moveSpeed.z);
            moveSpeed.x = 0;
            moveSpeed.z = 0;
            moveXZ = moveXZ + fdir * delta * moveAddSpeed;
            // The cap is the target speed. With zero input the cap is zero, so horizontal motion
            // stops in a single frame.
            if (moveXZ.magnitude > fdir.magnitude)
            {
                moveXZ = moveXZ.normalized * fdir.magnitude;
            }
            moveXZ = moveXZ + moveSpeed;
            GetComponent<Rigidbody>().velocity = moveXZ;
        }
        /// <summary>
        /// 转向
        /// </summary>
        /// <param name="actordir"></param>
        public override void Turn(Vector3 actordir)
        {
            if (isDead == true) { return; }
            // When the requested direction is more than 95° from the aim, the body faces the
            // opposite way and moveSpeed goes negative, so the hero backpedals while still aiming.
            // Example: aim east and a move west at speed 6 leave the body facing east with
            // moveSpeed -2.
            float angle = Vector3.Angle(m_lookdir, actordir);
            bool isback = false;
            if (angle > 95)
            {
                isback = true;
                actordir = -actordir;
            }
            Quaternion rotation = Quaternion.LookRotation(actordir);
            this.transform.rotation = rotation;
            var v = GetComponent<Rigidbody>().velocity;
            v.y = 0;
            var movespeed = v.magnitude;
            if (isback == true)
            {
                m_animator.SetFloat("moveSpeed", -movespeed / 3);
            }
            else
            {
                m_animator.SetFloat("moveSpeed", movespeed / 3);
            }
        }
        #endregion 
        /// <summary>
        /// 充能
        /// </summary>
        /// <param name="value"></param>
        public void CollectEnergy(int value)
        {
            // Sends the amount as a float to AddEnergy on this object and all its children.
            // Objects without that method are skipped.
            BroadcastMessage("AddEnergy", (float)value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// 作用在武器上的方向
        /// </summary>
        /// <param name="handindex"></param>
        /// <param name="backpower"></param>
        /// <param name="uppower"></param>
        /// <param name="shaketime"></param>
        public void ShakeGun(int handindex, float backpower, float uppower, float shaketime)
        {
            // Index 1 recoils the right IK set and index 2 the left, each chosen by gunType. The
            // push is opposite to the aim, and the two hands get opposite vertical axes. Other
            // indices do nothing.
            if (handindex == 1)
            {
                if(rightGunIK!=null)rightGunIK[gunType].GetComponent<GunIK>().ShakeGunIK(-m_lookdir.normalized * backpower, new Vector3(0, -1.0f, 0), uppower, shaketime);
            }
            else if (handindex == 2)
            {
                if(leftGunIK!=null)leftGunIK[gunType].GetComponent<GunIK>().ShakeGunIK(-m_lookdir.normalized * backpower, new Vector3(0, 1.0f, 0), uppower, shaketime);
            }
        }

        public void SetFullGun()
        {

        }
        /// <summary>
        /// 弹夹
        /// </summary>
        public void ReloadGun()
        {
            // Collects the equipped guns in the same right, left, shoulder order as
            // GetEquepWeapon. At least one gun must be equipped, because gunList[0] is used below.
            List<GunShootBase> gunList = new List<GunShootBase>();
            gunList.Clear();
            if (m_rightHand.childCount > 0)
            {
                gunList.Add(m_rightHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_leftHand.childCount > 0)
            {
                gunList.Add(m_leftHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_shold.childCount > 0)
            {
                gunList.Add(m_shold.Find("weapon").GetComponent<GunShootBase>());
            }
            
            // The total of CurrectClips goes to the clip bar, while reloadTime ends as the delay
            // of the last listed gun (shoulder if present, else left, else right).
            int AllClip = 0;
            float reloadTime=0;
            foreach (GunShootBase gunold in gunList)
            {
                AllClip += gunold.CurrectClips;
                reloadTime = gunold.GetReloadDelay();
            }
            // Only the first listed gun is told to start reloading, and the hero stays in Reload
            // until OnReloadGun.
            gunList[0].StartReloadGun(true);

            shootState = ShootState.Reload;

            // m_currectClipNumber is passed before OnReloadGun updates it, so the bar shows the
            // old count together with the reload time.
            heroCanvas.clipsbar.SetClipsInfor(m_currectClipNumber, AllClip, reloadTime);
            heroCanvas.clipsbar.ReloadClips();
            AutoGameControl.GetIns().uigame.ShowBuff(this.gameObject, null, reloadTime);
        }
        /// <summary>
        /// Updates the clip bar only. It changes no state or count.
        /// </summary>
        public void RefreshClipsUI()
        {
            List<GunShootBase> gunList = new List<GunShootBase>();
            gunList.Clear();
            if (m_rightHand.childCount > 0)
            {
                gunList.Add(m_rightHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_leftHand.childCount > 0)
            {
                gunList.Add(m_leftHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_shold.childCount > 0)
            {
                gunList.Add(m_shold.Find("weapon").GetComponent<GunShootBase>());
            }

            int AllClip = 0;
            float reloadTime = 0;
            foreach (GunShootBase gunold in gunList)
            {
                AllClip += gunold.CurrectClips;
                reloadTime = gunold.GetReloadDelay();
            }
            heroCanvas.clipsbar.SetClipsInfor(m_currectClipNumber, AllClip, reloadTime);
        }
        /// <summary>
        /// Finishes a reload. The shared count becomes the sum of each gun's CurrectClips, read
        /// before that gun's own OnReloadGun runs, and shooting returns to Hold. Example: two
        /// one-hand copies reading 12 each give 24 shots that alternate between hands.
        /// </summary>
        public void OnReloadGun()
        {
            List<GunShootBase> gunList = new List<GunShootBase>();
            gunList.Clear();
            if (m_rightHand.childCount > 0)
            {
                gunList.Add(m_rightHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_leftHand.childCount > 0)
            {
                gunList.Add(m_leftHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_shold.childCount > 0)
            {
                gunList.Add(m_shold.Find("weapon").GetComponent<GunShootBase>());
            }

            int AllClip = 0;
            foreach (GunShootBase gunold in gunList)
            {
                AllClip += gunold.CurrectClips;
                gunold.OnReloadGun();
            }
            m_currectClipNumber = AllClip;
            shootState = ShootState.Hold;
        }
        public override void BeAttack(DamageData damagenum)
        {
            // Damage is computed from the Defense attribute and the DODGE bonus. Positive damage
            // is then ignored while m_actorwudi is above zero, but zero or negative values still
            // apply.
            float dodge = AttributeConfig.GetIns().GetAttributeByType(AttributeType.DODGE);
            damagenum.CalDamage(GetActorAttribute(BuffType.Defense), dodge);
            if (m_actorwudi > 0 && damagenum.calDamageValue > 0) { return; }
            float newLife = m_currectLife - damagenum.calDamageValue;
            // Life is clamped to [0, Life attribute], so negative damage heals only up to the
            // maximum. In tutorial mode a lethal hit leaves 1. Example: 30 life and 50 damage give
            // 0, or 1 in tutorial.
            if (newLife <= 0)
            {
                if (AutoMapConfig.GetIns().GameMode == GameMode.Tutorial)
                {
                    newLife = 1;
                }
                else
                {
                    newLife = 0;
                }
            }
            else if (newLife > GetActorAttribute(BuffType.Life))
            {
                newLife = GetActorAttribute(BuffType.Life);
            }
            m_currectLife = newLife;
            AutoGameControl.GetIns().uigame.ShowDamageText(this.gameObject, damagenum);
            uigameplay.heroBar.RefreshLifeBar();
            // Death is judged on truncated life, so 0.6 counts as dead. The isDead check keeps
            // Dead from running twice.
            int lifevalue = (int)m_currectLife;
            if (lifevalue <= 0)
            {
                if (isDead == false)
                {
                    isDead = true;
                    Dead(damagenum.damageVector);
                }
            }
            else
            {
                // A surviving hero sends PlayBeAttack to each direct child. The flash checks
                // damagevalue rather than the computed calDamageValue.
                for (int i = 0; i < this.transform.childCount; i++)
                {
                    this.transform.GetChild(i).SendMessage("PlayBeAttack", SendMessageOptions.DontRequireReceiver);
                }
                if (damagenum.damagevalue > 0)
                {
                    uigameplay.FlashScreen(Color.white, 1);
                }
            }
        }
        public override void Dead(Vector3 vp)
        {
            // Clears buffs and velocity and stores the death position on the hero loader. It
            // spawns the death effect one unit up for 5 seconds, deactivates the hero, which also
            // stops its coroutines, and calls ShowContinue with 2.0.
            RemoveAllDebuff();
            RemoveAllBuff();
            GetComponent<Rigidbody>().velocity = new Vector3();
            AutoGameControl.GetIns().heroLoader.deadPos = this.transform.position;
            Vector3 pos = transform.position;
            pos.y += 1.0f;
            Quaternion qua = transform.rotation;
            GameObject go = Instantiate(deadAnim, pos, qua);
            Destroy(go, 5);
            gameObject.SetActive(false);
            AutoGameControl.GetIns().uigame.ShowContinue(2.0f);
        }
        public void Revive()
        {
            // Acts only on a dead hero. It reactivates the hero, restores level attributes, which
            // also refills current life, and puts it on the Vir_hero layer until BackBaseLayer
            // restores the base layer 2 seconds later.
            if (isDead == true)
            {
                gameObject.SetActive(true);
                isDead = false;
                SetWeaponShow(true);
                ResetAttribute(0, GameManager.GetGameManager().GetPlayerLevel());
                uigameplay.heroBar.RefreshLifeBar();
                gameObject.layer = LayerMask.NameToLayer("Vir_hero");
                StartCoroutine("BackBaseLayer", 2);
            }
        }

        public void ShowAfterEffect(float time)
        {
            // A running timer is stopped first, so the afterimage lasts the given time from the
            // latest call rather than ending on an earlier timer.
            if (aftereff._OpenAfterImage==true)
            {
                StopCoroutine("AfterEffect");
            }
            StartCoroutine("AfterEffect", time);
        }
        IEnumerator AfterEffect(float time)
        {
            aftereff._OpenAfterImage = true;
            yield return new WaitForSeconds(time);
            aftereff._OpenAfterImage = false;
        }

        public void ChangeLayer(string layername, float time)
        {
            // When the hero is already off its base layer, an earlier BackBaseLayer may be
            // pending. Stopping it means only the newest call's timer restores the base layer.
            if (gameObject.layer!=m_baseLayer)
            {
                StopCoroutine("BackBaseLayer");
            }
            gameObject.layer = LayerMask.NameToLayer(layername);
            StartCoroutine("BackBaseLayer", time);
        }
        IEnumerator BackBaseLayer(float time)
        {
            yield return new WaitForSeconds(time);
            this.gameObject.layer = m_baseLayer;
        }
        public void LevelUp()
        {
            // Reapplies level stats, which also refills current life through ResetLifeAtt, then
            // shows a level-up effect parented to the hero for 2 seconds.
            ResetAttribute(0, GameManager.GetGameManager().GetPlayerLevel());
            uigameplay.heroBar.RefreshLifeBar();
            //播放特效
            GameObject ef = GameObject.Instantiate(AutoMapConfig.GetIns().levelupEffect);
            ef.transform.SetParent(this.transform);
            ef.transform.localPosition = new Vector3();
            Destroy(ef, 2);
            TrackingManager.GetIns().PlayerLevelUp(GameManager.GetGameManager().GetPlayerLevel());
        }
        public void ResetLifeAtt()
        {
            //生命
            float attAdd = AttributeConfig.GetIns().GetAttributeByType(AttributeType.HP);
            // Maximum life is base life plus the HP bonus, and current life is then set to the
            // Life attribute just written. Example: base 200 with bonus 50 gives 250 of 250.
            float finalvalue = GetBaseAttribute(BuffType.Life) + attAdd;
            SetActorAttribute(BuffType.Life, finalvalue);
            m_currectLife = GetActorAttribute(BuffType.Life);
        }
        /// <summary>
        /// 重置攻击属性
        /// </summary>
        public void ResetAttackAtt()
        {
            // Attack is the selected gun's Attack plus the ATK bonus. AttackRate is scaled by
            // 1+ATKRT, and Cri, CriDmg and ShootSpeed add flat bonuses to their base values.
            // Example: gun 40 with ATK 10 gives 50, and base rate 1.0 with ATKRT 0.2 gives 1.2.
            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            //枪攻击
            float attAdd = AttributeConfig.GetIns().GetAttributeByType(AttributeType.ATK);
            float finalvalue = gunList[currectgun].Attack + attAdd;
            SetActorAttribute(BuffType.Attack, finalvalue);
            //攻击力系数
            attAdd = 1+AttributeConfig.GetIns().GetAttributeByType(AttributeType.ATKRT);
            finalvalue = GetBaseAttribute(BuffType.AttackRate) * attAdd;
            SetActorAttribute(BuffType.AttackRate, finalvalue);
            //枪暴击
            attAdd = AttributeConfig.GetIns().GetAttributeByType(AttributeType.CIR);
            finalvalue = GetBaseAttribute(BuffType.Cri) + attAdd;
            SetActorAttribute(BuffType.Cri, finalvalue);
            //枪伤害
            attAdd = AttributeConfig.GetIns().GetAttributeByType(AttributeType.CRIDMG);
            finalvalue = GetBaseAttribute(BuffType.CriDmg) + attAdd;
            SetActorAttribute(BuffType.CriDmg, finalvalue);
            //枪射速
            attAdd = AttributeConfig.GetIns().GetAttributeByType(AttributeType.ATK_SPD);
            finalvalue = GetBaseAttribute(BuffType.ShootSpeed) + attAdd;
            SetActorAttribute(BuffType.ShootSpeed, finalvalue);
        }
        public override void ResetAttribute(int index, int level)
        {
            // The level and this actor's config index choose the attribute row. After base life
            // and defense are set from it, ResetLifeAtt and ResetAttackAtt add the bonuses and
            // refill life.
            m_level = level;
            int realindex=ActorConfig.GetIns().GetActorIndex(actorID);
            HeroAttribute hact = ActorAttributeConfig.GetIns().GetActorAttr(realindex, m_level);
            lifeBase = hact.hp;
            defense = hact.def;
            SetActorAttribute(BuffType.Life, hact.hp);
            SetActorAttribute(BuffType.Defense, hact.def);
            ResetLifeAtt();
            ResetAttackAtt();
        }
        /// <summary>
        /// 当前武器的信息
        /// </summary>
        /// <returns></returns>
        public Weapon GetCurrectWeapon()
        {
            // Reads the stored list and index. The index must be within the list.
            List<Weapon> gunList = GameManager.GetGameManager().GetPlayerEquepWeaponList();
            int currectgun = GameManager.GetGameManager().GetPlayerWeaponIndex();
            return gunList[currectgun];
        }

        #region 核心实现角色逻辑
        /// <summary>
        /// 射击方向旋转
        /// </summary>
        public void ShootUpdate()
        {
            // Chooses the body direction. While moving faster than 0.01 horizontally, the body
            // follows velocity and an empty aim target adopts it. When still, the body faces the
            // aim target if it is longer than 0.05; otherwise it keeps its facing and adopts that
            // as the target.
            Vector3 vp = GetComponent<Rigidbody>().velocity;
            vp.y = 0;
            Vector3 targetdir = this.transform.forward;
            if (vp.magnitude > 0.01f)
            {
                vp.Normalize();
                targetdir = vp;
                if (m_targetDir.magnitude <= 0.01f)//射击时移动、松手回正
                {
                    m_targetDir = targetdir;
                }
            }
            else
            {
                if (m_targetDir.magnitude > 0.05f)
                {
                    targetdir = m_targetDir.normalized;
                }
                else
                {
                    targetdir = this.transform.forward;
                    m_targetDir = targetdir;
                }
            }
            if (shootState == ShootState.Hold|| shootState == ShootState.Shoot)
            {

                // Aim eases toward the target at 12 radians per second, so a 180° turn takes about
                // 0.26 s. In any other state the aim holds still.
                m_lookdir = Vector3.RotateTowards(m_lookdir, m_targetDir, Time.deltaTime * 12, 0);
            }
            // Turn can flip the body when targetdir is more than 95° from the aim.
            Turn(targetdir);
            heroCanvas.SetShootDir(this.transform, m_lookdir);
            Vector3 arrowdir = heroCanvas.clipsbar.GetComponent<RectTransform>().localEulerAngles;
            // The clip bar's z rotation follows the hero's yaw.
            arrowdir.z = this.transform.localEulerAngles.y;
            heroCanvas.clipsbar.GetComponent<RectTransform>().localEulerAngles = arrowdir;
            if (SkillEnter)
            {
                heroCanvas.skillRange.gameObject.SetActive(true);
                heroCanvas.skillArrow.gameObject.SetActive(true);
                heroCanvas.ShowSkillRange(UseSkill.GetSkillRange());
                heroCanvas.ShowSkillArrow(UseSkill.GetSkillRange(), SkillInput);
            }
            else
            {
                heroCanvas.skillRange.gameObject.SetActive(false);
                heroCanvas.skillArrow.gameObject.SetActive(false);
            }
            m_animator.SetFloat("gunType", m_gunType);
      }
        /// <summary>
        /// 角色射击
        /// </summary>
        public void WeaponOpenFire()
        {
            // Only when OpenFire reports a shot does the index advance, with wrap, and one shot
            // leave the shared count. Example: with two guns, index 0 fires and moves to 1, and
            // the next shot returns it to 0. An empty count closes fire and starts a reload.
            List<GunShootBase> gunList = GetEquepWeapon();
            if (m_shootIndex >= gunList.Count)
            {
                m_shootIndex = 0;
            }
            if (gunList[m_shootIndex].OpenFire(this.gameObject, GetWeaponOpenFireDelay()) == true)
            {
                m_shootIndex++;
                if (m_shootIndex >= gunList.Count)
                {
                    m_shootIndex = 0;
                }
                m_currectClipNumber--;
                RefreshClipsUI();
            }
            if (m_currectClipNumber <= 0)
            {
                WeaponCloseFire();
                ReloadGun();
            }
        }
        /// <summary>
        /// 角色结束射击
        /// </summary>
        public void WeaponCloseFire()
        {
            // Uses the same bookkeeping as WeaponOpenFire. A true CloseFire result counts as a
            // shot, advancing the index and spending one, and an empty count starts a reload.
            List<GunShootBase> gunList = GetEquepWeapon();
            if (m_shootIndex >= gunList.Count)
            {
                m_shootIndex = 0;
            }
            if (gunList[m_shootIndex].CloseFire(this.gameObject) == true)
            {
                m_shootIndex++;
                if (m_shootIndex >= gunList.Count)
                {
                    m_shootIndex = 0;
                }
                m_currectClipNumber--;
                RefreshClipsUI();
            }
            if (m_currectClipNumber <= 0)
            {
                ReloadGun();
            }
        }
        /// <summary>
        /// 射击准备
        /// </summary>
        public void WeaponHold()
        {
            // Readies the gun whose turn it is. It is called each frame in Hold.
            List<GunShootBase> gunList = GetEquepWeapon();
            if (m_shootIndex >= gunList.Count)
            {
                m_shootIndex = 0;
            }
            gunList[m_shootIndex].Hold(this.gameObject);
        }
        /// <summary>
        /// 武器射击间隔
        /// </summary>
        /// <returns></returns>
        public float GetWeaponWaitTime()
        {
            // Returns the shot time of the gun whose turn it is. ShootStateUpdate uses it as the
            // ShootEnd budget.
            List<GunShootBase> gunList = GetEquepWeapon();
            if (m_shootIndex >= gunList.Count)
            {
                m_shootIndex = 0;
            }
            return gunList[m_shootIndex].GetShootTime();
        }
        /// <summary>
        /// 射击频率控制
        /// </summary>
        /// <returns></returns>
        public float GetWeaponOpenFireDelay()
        {
            // The step is deltaTime × gun factor × ShootSpeed, where the factor is 1 for one gun
            // and 0.8 per gun for more. Example: two guns, ShootSpeed 1 and 60 fps give 0.01667 ×
            // 1.6 ≈ 0.0267.
            List<GunShootBase> gunList = GetEquepWeapon();
            float gunnumdelay = 1;
            if (gunList.Count > 1)
            {
                gunnumdelay = gunList.Count * 0.8f;
            }
            float attackspeed = GetActorAttribute(BuffType.ShootSpeed);
            return Time.deltaTime * gunnumdelay * attackspeed;
        }
        /// <summary>
        /// 获取装备的武器信息
        /// </summary>
        /// <returns></returns>
        private List<GunShootBase> GetEquepWeapon()
        {
            // Lists guns in the fixed order right hand, left hand, shoulder. An anchor counts when
            // it has any child, and Find("weapon") gets the gun. Callers that index the result
            // need at least one gun equipped.
            List<GunShootBase> gunList = new List<GunShootBase>();
            gunList.Clear();
            if (m_rightHand.childCount > 0)
            {
                gunList.Add(m_rightHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_leftHand.childCount > 0)
            {
                gunList.Add(m_leftHand.Find("weapon").GetComponent<GunShootBase>());
            }
            if (m_shold.childCount > 0)
            {
                gunList.Add(m_shold.Find("weapon").GetComponent<GunShootBase>());
            }
            return gunList;
        }
        public GameObject GetCurrectWeaponBullet()
        {
            // Returns the bullet of the first listed gun, or null with no guns.
            List<GunShootBase> gunList = GetEquepWeapon();
            if (gunList.Count > 0)
            {
                return gunList[0].GetComponent<GunBase>().bullet;
            }
            return null;
        }
        #endregion
        /// <summary>
        /// 武器显示隐藏
        /// </summary>
        /// <param name="isshow"></param>
        public void SetWeaponShow(bool isshow)
        {
            // Example: hide, hide, show leaves the flag at 1, so guns stay hidden; one more show
            // brings it to 0 and they reappear. Hidden guns also have their shoot effects removed.
            if (isshow == true)
            {
                m_weaponShowFlag--;
            }
            else
            {
                m_weaponShowFlag++;
            }
            bool show = false;
            if (m_weaponShowFlag <= 0)
            {
                show = true;
            }
            if (m_rightHand.childCount > 0)
            {
                m_rightHand.Find("weapon").gameObject.SetActive(show);
                if (show == false)
                {
                    m_rightHand.Find("weapon").GetComponent<GunBase>().RemoveShootEffect();
                }
            }
            if (m_leftHand.childCount > 0)
            {
                m_leftHand.Find("weapon").gameObject.SetActive(show);
                if (show == false)
                {
                    m_leftHand.Find("weapon").GetComponent<GunBase>().RemoveShootEffect();
                }
            }
            if (m_shold.childCount > 0)
            {
                m_shold.Find("weapon").gameObject.SetActive(show);
                if (show == false)
                {
                    m_shold.Find("weapon").GetComponent<GunBase>().RemoveShootEffect();
                }
            }
        }
        public void SetLookAni(float value)
        {
            m_animator.SetFloat("lookAim", value);
        }
        /// <summary>
        /// 更新运作
        /// </summary>
        public void UpdateActor()
        {
            // Runs move, records aim input, updates the shooting state from it, then turns the
            // body and aim. The firing itself happens later, in LateUpdate.
            Move(MoveInput, Time.deltaTime);
            Shoot(ShootInput, ShootEnter);
            ShootStateUpdate();
            ShootUpdate();
        }
        void OnAnimatorIK(int layerIndex)
        {
            // On the base layer the head looks 20 units along the aim with lookAim as weight. In
            // Hold, while the aim still differs from the target by Unity's approximate vector
            // comparison, full weight and a 5 unit point are used.
            if (layerIndex == 0)
            {
                float bodyspeed = m_animator.GetFloat("lookAim");
                float lookDis = 20;
                if (shootState == ShootState.Hold)
                {
                    if (m_lookdir.normalized != m_targetDir.normalized)
                    {
                        bodyspeed = 1;
                        lookDis = 5;
                    }
                }
                m_animator.SetLookAtPosition(transform.position + m_lookdir.normalized * lookDis);
                m_animator.SetLookAtWeight(bodyspeed, 1, 0, 0, 0);
            }
        }
        private void LateUpdate()
        {
            // Firing runs after Update, so it uses the state and aim set by this frame's
            // UpdateActor.
            ShootWeaponUpdate();
        }
        public void ShootStateUpdate()
        {
            // While input is held, any state other than Shoot or Reload becomes Shoot with both
            // aim blends set to 1, so a ShootEnd is cancelled and Reload blocks firing. When input
            // is released, only Shoot moves on, to ShootEnd.
            switch (m_isShoot)
            {
                case true:
                    switch (shootState)
                    {
                        case ShootState.Shoot:
                            break;
                        case ShootState.Reload:break;
                        default:
                            {
                                shootState = ShootState.Shoot;
                              m_animator.SetFloat("lookAim", 1);
                              m_animator.SetFloat("takeAim", 1);
                            }
                            break;
                    }
                    break;
                case false:
                    {
                        switch (shootState)
                        {
                            case ShootState.Shoot:
                                {
                                    shootState = ShootState.ShootEnd;
                                    // ShootEnd keeps firing until the accumulated fire delay
                                    // passes this gun's shot time, then closes fire and returns to
                                    // Hold, unless the closing shot emptied the clip and began a reload.
                                    m_waittime = GetWeaponWaitTime();
                                    m_waitdelay = 0;
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 射击动画
        /// </summary>
        public void ShootWeaponUpdate()
        {
            // Nothing fires or fades unless the base layer is in the state named "move".
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("move") == false)
            {
                return;
            }
            switch (shootState)
            {
                case ShootState.Hold:
                    {
                        // Hold fades takeAim and lookAim together at 4 per second, so going from 1
                        // to 0 takes 0.25 s.
                        float handtake = m_animator.GetFloat("takeAim");
                        handtake -= Time.deltaTime * 4;
                        if (handtake < 0)
                        {
                            handtake = 0;
                        }
                        m_animator.SetFloat("takeAim", handtake);
                        m_animator.SetFloat("lookAim", handtake);
                        WeaponHold();
                    }
                    break;
                case ShootState.Shoot:
                    {
                        WeaponOpenFire();
                    }
                    break;
                case ShootState.ShootEnd:
                    {
                        // Example: with a shot time of 0.1 and a step of 0.0267, frames one to
                        // three total at most 0.08 and keep firing. Frame four reaches 0.107 and
                        // closes fire.
                        m_waitdelay += GetWeaponOpenFireDelay();
                        if (m_waitdelay > m_waittime)
                        {
                            WeaponCloseFire();
                            if (shootState == ShootState.ShootEnd) shootState = ShootState.Hold;
                        }
                        else
                        {
                            WeaponOpenFire();
                        }
                    }
                    break;
                case ShootState.Amining:
                    break;
                case ShootState.Reload:
                    break;
            }
        }
    }
}
