/*
 * Declares the data passed for one attack, from attacker to target with damage, crit, range and
 * direction values, and the shared enums and small structs used as type codes. Some enums are bit
 * flags with power-of-two members, so values combine with | and are tested with &. Several enums
 * give a second name to an existing value, so both names compare equal and ToString may return
 * either. Where members carry explicit numbers, code that stores or compares them as ints relies
 * on those numbers.
 */
using System;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// 攻击数据
    /// </summary>
    public struct AttackData
    {
        /// <summary>
        /// 攻击者
        /// </summary>
        public GameObject attacker;

        /// <summary>
        /// 攻击的层数
        /// </summary>
        public int attackLayer;

        /// <summary>
        /// 被攻击者
        /// </summary>
        public GameObject beAttacker;

        /// <summary>
        /// 伤害值
        /// </summary>
        public float damageValue;

        /// <summary>
        /// 伤害倍率
        /// </summary>
        public float damageRate;

        /// <summary>
        /// 暴击率
        /// </summary>
        public float cri;

        /// <summary>
        /// 暴击后增加伤害
        /// </summary>
        public float cridmg;
        /// <summary>
        /// 攻击距离
        /// </summary>
        public float range;

        /// <summary>
        /// 攻击方向
        /// </summary>
        public Vector3 attackVector;
    }

    /// <summary>
    /// Members take implicit values 0 to 16 in declaration order, so inserting or moving a member
    /// renumbers every later one and shifts any value stored as an int.
    /// </summary>
    public enum AttributeType
    {
        ATK,

        HP,

        CIR,

        CRIDMG,

        EXP,

        GOLD,

        LUCK,

        DODGE,

        ADDGUN,

        SKILL_DMG,

        SKILL_TIME,

        SKILL_CD,

        SPRINT,

        ATK_SPD,

        KILL_HP,

        CLIP_ADD,

        ATKRT,
    }
    /// <summary>
    /// Each direction is one bit, so several can be held in one value; ALL is 1|2|4|8 = 15, every
    /// direction set.
    /// </summary>
    public enum AutoCross
    {
        Up = 1,
        Left = 2,
        Down = 4,
        Right = 8,
        ALL = 15,
    }

    public enum AutoFinishType
    {
        ClearAll,
        MoveToTarget,
    }
    public enum BuffType
    {
        Move,
        Attack,
        AttackRate,
        ShootSpeed,
        Life,
        Defense,
        Cri,
        CriDmg,
        AniSpeed,
    }

    public enum BulletGroupType
    {
        Shape,
    }
    public enum CameraMoveType
    {
        Lookat,
        Follow,
        Room,
        Rect,
        RoomRect,
        /// <summary>
        /// None is an alias with value 0, the same as Lookat, so a None setting behaves exactly
        /// like Lookat.
        /// </summary>
        None = Lookat,
    }

    public enum CameraType
    {
        LookActor,
        ScreenMove,
    }
    public enum CubeGroupChangeType
    {
        None,
        Move,
        Larger,
        MoveAndLarger
    }

    public enum CubeGroupType
    {
        CubeBullet,
        CubeDynamic,
        CubeDestroy
    }

    public enum CubeType
    {
        StaticCube,
        BreakAbleCube
    }
    public enum CurrencyType
    {
        /// <summary>
        /// Numbering starts at 1, so default(CurrencyType), which is 0, matches no named member.
        /// </summary>
        Gold=1,
        Gem=2,
        Video=3,
    }
    public enum DeadEraseType
    {
        FadeOut,
        Dissolve
    }
    public enum DialogueSide
    {
        Left,
        Right
    }
    public enum DropArea
    {
        Target,
        TargetRound,
        Pos,
        PosRound,
    }

    public enum DropType
    {
        One,
        OneByOne,
    }
    public enum FloorType
    {
        Cube,
        Shizi,
        Mizi
    }
    public enum GameMode
    {
        HeadMain,
        Tutorial,
        Archor,
        Level,
        Challenge,
        Test,
    }

    public enum GameState
    {
        GameNull,
        GameInit,
        GameLoadActor,
        GameStart,
        GamePlay,
        GameStop,
        GameEnd,
    }
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly; its layers are bit
    /// flags, for example Floor|MidWall = 5.
    /// </summary>
    enum GirdLayer
    {
        Floor=1,
        LowWall=2,
        MidWall=4,
        HighWall=8,
    }

    public enum GroundShape
    {
        Circle,
        Polygon,
        Arc
    }
    public struct GunDes
    {
        public string name;
        public string valuestr;
        public float valuef;
    }
    public enum GunHoldType
    {
        Pistol,
        Carbine,
        Rifle,
        Cannon1,
        Skill,
    }

    public enum GunSize
    {
        One_Hand,
        Two_Hand,
    }
    public enum GunSprayType
    {
        /// <summary>
        /// Starts at 1, so a zero value names no spray type.
        /// </summary>
        RandomDir=1,
        EqualDir=2,
        Parallel=3
    }
    public enum HideUIDir
    {
        Up,
        Down,
        Left,
        Right
    }
    public enum ItemType
    {
        Gold,
        Gem,
        Life,
        Exp,
        Gun,
    }
    /// <summary>
    /// Single directions are bits 1 to 8; the corner members are ORs of two of them, for example
    /// LeftUp = 4|1 = 5 and RightDown = 8|2 = 10, while Center is a separate bit that no corner
    /// includes.
    /// </summary>
    public enum ModuleExitType
    {
        Up=1,
        Down=2,
        Left=4,
        Right=8,
        Center=16,
        LeftUp=Left|Up,
        LeftDown=Left|Down,
        RightUp=Right|Up,
        RightDown=Right|Down,
    }

    public enum ModuleType
    {
        Road=1,
        /// <summary>
        /// Takes the value 2, one after Road.
        /// </summary>
        MonsterLoad
    }

    public enum MonsterLoadType
    {
        RandomPoint,
        OneByOnePoint,
        RoundTarget,
    }
    public enum MonsterTriggerPosType
    {
        Random,
        Point,
        Center,
        Corner,
        /// <summary>
        /// Normal is an alias with value 0, equal to Random.
        /// </summary>
        Normal = Random
    }
    public enum MonsterTriggerType
    {
        CrashHole,
        MoveInTrigger,
        StandOnFloor
    }
    public enum MonsterType
    {
        Low,
        Poor,
        Normal,
        Elite,
        Boss
    }
    public enum MoveType
    {
        Group,
        Bullets,
        Self,
        FromShooter,
        ToTarget,
    }
    public enum NpcType
    {
        Shop,
        Tv,
        Lottery,
        LevelMode,
        ChallengeMode,
        Talent,
        Weapon,
        Boy,
        Girl,
        Man
    }
    public enum ObstacleEndType
    {
        Show=1,
        Hide=2,
    }

    /// <summary>
    /// MoveInAndClear is 3, numerically ClearAll|MoveInTrigger, the bits of the other two members.
    /// </summary>
    public enum ObstacleRemoveType
    {
        ClearAll=1,
        MoveInTrigger=2,
        MoveInAndClear=3,
    }

    public enum RewardType
    {
        Null,
        NormalMonster,
        ElitMonster,
        BossMonster,
        BossMonster_First,
        BossMonster_Challenge,
        LittleChest,
        MiddleChest,
        BigChest,
        Lottery_2,
        Lottery_3,
        MiniGame,
    }

    public struct RoomInfor
    {
        public RoomType roomtype;
        public int index;
        public int lv;
    }

    public enum RoomType
    {
        Little,
        Mid,
        Big,
        Trap,
        Chest,
        Boss,
        Test,
        Tutorial
    }

    public enum RoundMoveType
    {
        RoundTarget,
        MoveCube,
        /// <summary>
        /// MovewithTarget is an alias with value 0, equal to RoundTarget.
        /// </summary>
        MovewithTarget = RoundTarget
    }
    public enum SettingType
    {
        Music=1,
        Sound=2,
        Quelity=3,
        MoveJoy=4,
        ShootJoy=5,
    }
    public enum ShapeType
    {
        Circle,
        triangle,
        Square,
        Arc,
        custom,
    }
    public enum ShootState
    {
        Hold,
        Amining,
        Shoot,
        ShootEnd,
        Reload
    }
    public enum ShowType
    {
        Show,
        OneByOne,
        FlyToPos
    }
    public enum SkillExplor
    {
        Click,
        Drag,
    }
    public enum SkillStep
    {
        Once,
        HoldTime
    }
    public enum SummonType
    {
        Fly,
        Scale,
        Show,
        /// <summary>
        /// Idle is an alias with value 0, equal to Fly.
        /// </summary>
        Idle = Fly,
    }
    public enum SwitchActionType
    {
        NullMove,

        RotateForward,

        RotateBehand,

        RotateLeft,

        RotateRight,

        JumpUpForward,

        JumpUpBehand,

        JumpUpLeft,

        JumpUpRight,

        JumpDownForward,

        JumpDownBehand,

        JumpDownLeft,

        JumpDownRight,

        /// <summary>
        /// End takes the value 13, which is the number of members declared before it.
        /// </summary>
        End
    }
    public enum TargetPosType
    {
        NullTarget,
        InScreenRect,
        OutScreenRect
    }
    public enum TimeType
    {
        /// <summary>
        /// The members after ChallengeMode continue from 1, so they are 2, 3 and 4.
        /// </summary>
        ChallengeMode=1,
        GunShop,
        WatchVIDEO,
        Lottery
    }
    /// <summary>
    /// Each condition is its own bit, from 1 to 512, so a trigger can hold several at once, for
    /// example MoveIn|ClearAll = 17.
    /// </summary>
    public enum TriggerCondition
    {
        MoveIn = 1,
        MoveOut = 1 << 1,
        MoveStay = 1 << 2,
        BreakHole = 1 << 3,
        ClearAll = 1 << 4,
        Start = 1 << 5,
        DontTrigger = 1 << 6,
        HasTurnOn = 1 << 7,
        HasTurnStay = 1 << 8,
        HasTurnOff = 1 << 9,
        /// <summary>
        /// ~0 is -1 with every bit set, so Mask &amp; x equals x for any combination of the
        /// conditions above.
        /// </summary>
        Mask = ~0
    }

    public enum TriggerRemoveType
    {
        /// <summary>
        /// MoveInAndClear is 3, numerically ClearAll|MoveInTrigger.
        /// </summary>
        ClearAll=1,
        MoveInTrigger=2,
        MoveInAndClear=3,
    }

    public enum TutorialStep
    {
        /// <summary>
        /// Every step has an explicit number from 0 to 14, so the order and stored values stay
        /// fixed even if members are moved.
        /// </summary>
        Null=0,
        Move=1,
        LootGun=2,
        Shoot=3,
        Skill=4,
        Skill2=5,
        UnlockLevel=6,
        Shop=7,
        WeaponUpdate=8,
        AttributeUpdate=9,
        UnlockDungeons=10,
        Lottery=11,
        WathcTV=12,
        MoveToLevel=13,
        UpgradeInLevelUI=14
    }
    public enum UISTATE
    {
        /// <summary>
        /// Starts at 1, so the following members are 2 to 6.
        /// </summary>
        UI_LOAD=1,
        UI_CHOOSE,
        UI_CHARACTOR,
        UI_ATTRIBUTE,
        UI_WEAPON,
        UI_SHOP,
        /// <summary>
        /// These aliases reuse the earlier values, so ACTOR equals UI_CHOOSE (2) and SHOP equals
        /// UI_SHOP (6).
        /// </summary>
        ACTOR = UI_CHOOSE, ACTORSTAR = UI_CHARACTOR, ATTRIBUTE = UI_ATTRIBUTE, GWEAPON = UI_WEAPON, SHOP = UI_SHOP
    }

    public enum UI_SHOW
    {
        Move,
        Show,
        Scale,
        /// <summary>
        /// FlyIn is an alias with value 0, equal to Move.
        /// </summary>
        FlyIn = Move,
    }
    public enum WeaponAnchor
    {
        Right_hand,
        Left_hand,
        Right_shold,
    }
}
