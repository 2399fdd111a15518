/*
 * An explosive actor that can be sent rolling and blows up when it dies. Awake sets its attributes
 * at the map's monster level: 1 life, 0 defense, and attack equal to that level's hp plus def plus
 * 1. EnterCall launches it away from the current hero, and while rolling, any contact except
 * Map_floor deals it 10 damage. Dead starts ShowDamgeRange, which pops and releases the child
 * visuals and shows a floor circle of the blast radius for explodelay seconds. It then damages
 * each Hero, Monster, FlyMonster and Map_dynamic collider in range, plays the dead effect and
 * destroys itself.
 */
namespace AlbeVex
{
    using DG.Tweening;
    using System.Collections;
    using UnityEngine;

    public class ExplosiveObj : ActorBase
    {
        public GameObject damageObj;
        private bool isRoll;
        public float range = 3f;
        private bool isHeroEnter;
        private bool isHeroExit;
        public float explodelay = 1f;

        private void Awake()
        {
            base.InitData();
            this.isRoll = false;
            // ResetAttribute is overridden below, so this call also overwrites life, defense and
            // attack before life is read.
            this.ResetAttribute(0, AutoMapConfig.GetIns().MonsterLevel);
            this.m_currectLife = base.GetActorAttribute(BuffType.Life, false);
        }

        public override void Dead(Vector3 vp)
        {
            base.StartCoroutine("ShowDamgeRange");
        }

        private IEnumerator ShowDamgeRange()
        {
            for (int j = 0; j < base.transform.childCount; j++)
            {
                base.transform.GetChild(j).DOScale(1.5f, 0.3f);
                base.transform.GetChild(j).DOScale(1f, 0.3f).SetDelay<Tweener>(0.3f);
                Object.Destroy(base.transform.GetChild(j).gameObject, this.explodelay);
            }
            // Children are detached so their own timed Destroy, not the body's removal, decides
            // when they vanish.
            base.transform.DetachChildren();
            GameObject rg = Object.Instantiate<GameObject>(AutoMapConfig.GetIns().floorRange);
            rg.transform.position = base.transform.position + new Vector3(0f, 0.1f, 0f);
            // The floor circle is sized to the blast radius, so what it shows matches the
            // OverlapSphere below.
            rg.GetComponent<CirclePlane>().radio = this.range;
            yield return new WaitForSeconds(this.explodelay);
            Object.Destroy(rg);
            // The mask depends on this object's own layer; the layer test below further limits
            // hits to the four target layers.
            Collider[] colliders = Physics.OverlapSphere(base.transform.position, this.range, this.GetLayerMask());
            foreach (Collider collider in colliders)
            {
                if (collider.gameObject.layer == LayerMask.NameToLayer("Hero") || collider.gameObject.layer == LayerMask.NameToLayer("Monster")
                    || collider.gameObject.layer == LayerMask.NameToLayer("FlyMonster") || collider.gameObject.layer == LayerMask.NameToLayer("Map_dynamic"))
                {
                    // Matters only when the explosive is itself on Map_dynamic, whose mask
                    // includes its own layer.
                    if (collider.gameObject != this.gameObject)
                    {
                        this.CreatDamage(collider.gameObject);
                    }
                }
            }
            AutoGameControl.GetIns().uigame.enterBar.RemoveEnterObject(base.gameObject);
            var eff = Object.Instantiate<GameObject>(this.deadAnim);
            var pos = base.transform.position;
            pos.y += base.GetComponent<CapsuleCollider>().height / 2.0f;
            eff.transform.position = pos;
            Object.Destroy(eff, 2f);
            Object.Destroy(base.gameObject);
        }

        public void CreatDamage(GameObject beattacker)
        {
            AttackData data;
            data.attacker = base.gameObject;
            data.beAttacker = beattacker;
            data.attackLayer = base.gameObject.layer;
            if (beattacker.GetComponent<Hero>() != null)
            {
                // Heroes take half their own Life plus their Defense, with no crit, whatever the
                // explosive's attack; for example, life 300 and defense 10 give 160.
                data.damageValue = beattacker.GetComponent<Hero>().GetActorAttribute(BuffType.Life, false) * 0.5f + beattacker.GetComponent<Hero>().GetActorAttribute(BuffType.Defense, false);
                data.damageRate = 1f;
                data.cri = 0f;
                data.cridmg = 0f;
            }
            else
            {
                // Other targets take this actor's own attack, rate and crit stats.
                data.damageValue = base.GetActorAttribute(BuffType.Attack, false);
                data.damageRate = base.GetActorAttribute(BuffType.AttackRate, false);
                data.cri = base.GetActorAttribute(BuffType.Cri, false);
                data.cridmg = base.GetActorAttribute(BuffType.CriDmg, false);
            }
            data.range = 0f;
            // Points from the blast centre to the target.
            data.attackVector = beattacker.transform.position - base.transform.position;
            GameObject damage = Object.Instantiate<GameObject>(this.damageObj, base.gameObject.transform.position, new Quaternion());
            damage.GetComponent<DamageBase>().SetAttackData(data);
        }

        private void Update()
        {
        }

        public void EnterCall()
        {
            // Rolls straight away from the current hero; after LookAt it adds a 90° turn about its
            // forward axis.
            Vector3 dir = base.transform.position - AutoGameControl.GetIns().currectHero.transform.position;
            dir.Normalize();
            base.transform.LookAt(base.transform.position + dir);
            base.transform.Rotate(0, 0, 90);
            base.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // VelocityChange adds 3 units per second at once, whatever the mass, after the
            // constraints are cleared so it can move and spin freely.
            base.GetComponent<Rigidbody>().AddForce(dir * 3f, ForceMode.VelocityChange);
            this.isRoll = true;
        }

        /// <summary>
        /// Builds the bit mask of layers to hit from this object's layer. Hero or Vir_hero targets
        /// Monster, Map_dynamic and FlyMonster; Monster or FlyMonster targets Hero and Map_dynamic;
        /// Map_dynamic targets all four. Any other layer gives 0, and OverlapSphere then finds
        /// nothing.
        /// </summary>
        public int GetLayerMask()
        {
            int layer = 0;
            if (base.gameObject.layer == LayerMask.NameToLayer("Hero") || base.gameObject.layer == LayerMask.NameToLayer("Vir_hero"))
            {
                layer |= 1 << LayerMask.NameToLayer("Monster");
                layer |= 1 << LayerMask.NameToLayer("Map_dynamic");
                layer |= 1 << LayerMask.NameToLayer("FlyMonster");
            }
            else if (base.gameObject.layer == LayerMask.NameToLayer("Monster") || base.gameObject.layer == LayerMask.NameToLayer("FlyMonster"))
            {
                layer |= 1 << LayerMask.NameToLayer("Hero");
                layer |= 1 << LayerMask.NameToLayer("Map_dynamic");
            }
            else if (base.gameObject.layer == LayerMask.NameToLayer("Map_dynamic"))
            {
                layer |= 1 << LayerMask.NameToLayer("Monster");
                layer |= 1 << LayerMask.NameToLayer("Hero");
                layer |= 1 << LayerMask.NameToLayer("FlyMonster");
                layer |= 1 << LayerMask.NameToLayer("Map_dynamic");
            }
            return layer;
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Only after EnterCall has set isRoll; floor contacts are skipped so rolling along the
            // ground does no harm.
            if (this.isRoll && (collision.collider.gameObject.layer != LayerMask.NameToLayer("Map_floor")))
            {
                DamageData data = new DamageData {
                    damagevalue = 10f,
                    damageRate = 1f,
                    isCrit = false,
                    damageVector = new Vector3()
                };
                this.BeAttack(data);
            }
        }

        public override void ResetAttribute(int index, int level)
        {
            base.ResetAttribute(index, level);
            MonsterAttribute monsterAttr = ActorAttributeConfig.GetIns().GetMonsterAttr(index, level);
            this.lifeBase = 1f;
            this.defense = 0f;
            // Attack is hp + def + 1; for example, hp 100 and def 20 give 121.
            this.damage = monsterAttr.hp+ monsterAttr.def +1f;
            base.SetActorAttribute(BuffType.Life, this.lifeBase);
            base.SetActorAttribute(BuffType.Defense, this.defense);
            base.SetActorAttribute(BuffType.Attack, this.damage);
        }
    }
}
