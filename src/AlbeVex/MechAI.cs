/*
 * Boss AI that alternates normal attacks with skills and changes both by phase. Update computes
 * the phase from the life ratio against stepPercent, only raising bossStep; each rise starts
 * SetBossWudi and sets attackCount to skillAttackCount so the next Follow decision plays a skill.
 * Once past phase 0 it starts EnergyBallAttack, guarded by hasenergyball. GotoNextState handles
 * the normal/skill rotation, while StateTimeCheck, called when a chase runs past its check delay,
 * plays a skill directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace AlbeVex
{
    public class MechAI : AIbase
    {
        public GameObject groundDamageObj;
        public int skillAttackCount =3;

        public float[] stepPercent;

        int bossStep = 0;
        int attackCount = 0;

        bool hasGroundDamage = false;
        bool hasenergyball = false;

        public float groundDelay = 2f;

        public float groundlifetime = 5;

        /// <summary>
        /// Resets phase, attack counter and the coroutine guard flags.
        /// </summary>
        public override void InitData()
        {
            hasenergyball = false;
            hasGroundDamage = false;
            attackCount = 0;
            bossStep = 0;
        }

        public override void GotoNextState(ActorState currectState)
        {
            switch (currectState)
            {
                case ActorState.Null:
                    break;
                case ActorState.Stand:
                    animator.Play("follow");
                    break;
                //Boss 上场
                case ActorState.Follow://Boss 攻击
                    // Plays skillAttackCount normal attacks, then one skill, then resets the
                    // counter. With skillAttackCount 3: normal (count 1), normal (2), normal (3),
                    // then skill (back to 0).
                    if (attackCount < skillAttackCount)
                    {
                        if (bossStep == 0)
                        {
                            animator.Play("normalAttack1");
                        }
                        else if (bossStep == 1)
                        {
                            animator.Play("normalAttack2");
                        }
                        else
                        {
                            animator.Play("normalAttack3");
                        }
                        attackCount++;
                    }
                    else
                    {
                        attackCount = 0;
                        if (bossStep == 0)
                        {
                            // The int overload of Random.Range excludes its upper bound, so this
                            // is an even choice between attack1 and attack4.
                            if (Random.Range(0, 2) == 0)
                                animator.Play("attack1");
                            else
                                animator.Play("attack4");
                        }
                        else if (bossStep == 1)
                        {
                            animator.Play("attack2");
                        }
                        else
                        {
                            animator.Play("attack3");
                        }
                    }
                    break;
                default:
                    animator.Play("follow");
                    break;

            }

        }
        public override void StateTimeCheck(ActorState currectState)
        {
            switch (currectState)
            {
                case ActorState.Follow:
                    // Phases 0 and 1 both use attack2 here, unlike GotoNextState, which uses
                    // attack1 or attack4 in phase 0.
                    if (bossStep <= 1)
                        animator.Play("attack2");
                    else
                        animator.Play("attack3");
                    break;
            }
        }


        private void Update()
        {
            int step = bossStep;
            // Same lookup as in M23AI: the first stepPercent entry the life ratio exceeds; no
            // match keeps the current phase.
            float lifePercent = GetComponent<Monster>().m_currectLife / GetComponent<Monster>().GetActorAttribute(BuffType.Life);
            for (int index = 0; index < stepPercent.Length; index++)
            {
                if (lifePercent > stepPercent[index])
                {
                    step = index;
                    break;
                }
            }

            // With attackCount at skillAttackCount, the next Follow decision goes straight to the
            // new phase's skill.
            if (step > bossStep)
            {
                bossStep = step;
                StartCoroutine("SetBossWudi");
                attackCount = skillAttackCount;
            }

            // Checked every frame, but the flag lets the energy-ball loop start only once until
            // InitData clears it.
            if (bossStep > 0 && hasenergyball == false)
            {
                hasenergyball = true;
                StartCoroutine("EnergyBallAttack");
            }

        }

        /// <summary>
        /// Started by name from Update: a one-second SetWudiAdd/SetWudiDec window with a 2-second
        /// level-up effect.
        /// </summary>
        IEnumerator SetBossWudi()
        {
            GetComponent<ActorBase>().SetWudiAdd();

            GameObject eff = GameObject.Instantiate(AutoMapConfig.GetIns().levelupEffect, this.transform.position, this.transform.rotation);
            Destroy(eff, 2);
            yield return new WaitForSeconds(1f);
            GetComponent<ActorBase>().SetWudiDec();
        }

        /// <summary>
        /// Every 5 seconds fires a bullet group through Monster.LoadBulletGroup with an
        /// AnimationEvent built in code; bossStep is reread on each loop, so intParameter 7 is used
        /// in phase 1 and 8 in any later phase.
        /// </summary>
        IEnumerator EnergyBallAttack()
        {
            while (true)
            {
                if (bossStep == 1)
                {
                    AnimationEvent e = new AnimationEvent();
                    e.floatParameter = 0.3f;
                    e.intParameter = 7;
                    GetComponent<Monster>().LoadBulletGroup(e);
                }
                else
                {
                    AnimationEvent e = new AnimationEvent();
                    e.floatParameter = 0.3f;
                    e.intParameter = 8;
                    GetComponent<Monster>().LoadBulletGroup(e);
                }
                yield return new WaitForSeconds(5);
            }
        }

        /// <summary>
        /// Spawns groundDamageObj at the boss every groundDelay seconds with the boss's current
        /// attack stats; an OrbitBase gets a zero direction and zero speed along with
        /// groundlifetime, otherwise the object is destroyed after groundlifetime.
        /// </summary>
        IEnumerator GroundDamageAttack()
        {
            while (true)
            {
                GameObject bu = GameObject.Instantiate(groundDamageObj, this.transform.position + new Vector3(0, 0.2f, 0), new Quaternion());
                bu.GetComponent<AttackBase>().shooter = this.gameObject;
                bu.GetComponent<AttackBase>().shooterLayer = this.gameObject.layer;
                bu.GetComponent<AttackBase>().shooterDamage = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.Attack);
                bu.GetComponent<AttackBase>().damageRate = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.AttackRate);
                bu.GetComponent<AttackBase>().cri = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.Cri);
                bu.GetComponent<AttackBase>().cridmg = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.CriDmg);

                if (bu.GetComponent<OrbitBase>() != null)
                {
                    bu.GetComponent<OrbitBase>().StartMove(
                    this.GetComponent<AIbase>().target.transform,
                    this.transform.position + new Vector3(0, 0.2f, 0),
                    Vector3.zero, 0f, groundlifetime);
                }
                else
                {
                    Destroy(bu, groundlifetime);
                }
                yield return new WaitForSeconds(groundDelay);
            }
        }
    }
}
