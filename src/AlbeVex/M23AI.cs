/*
 * Boss AI that picks attack animations by phase and adds phase effects. Update turns the life
 * ratio into a phase index from stepPercent and only ever raises bossStep; each rise gives a
 * one-second SetWudiAdd/SetWudiDec window with a level-up effect and moves attackCount to
 * skillAttackCount, and the first rise past phase 1 starts an endless ground-shape spawner.
 * GotoNextState and StateTimeCheck, called with ActorState.Follow by movement behaviours, play the
 * name GetAttack returns and advance the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlbeVex
{
    public class M23AI : AIbase
    {
        public GameObject[] groundShapes;
        public float shapedelay = 0.3f;
        public float groundlifetime = 3f;
        public float groundspeed = 5;
        public int skillAttackCount = 3;
        public float[] stepPercent;

        int bossStep = 0;
        int attackCount = 0;

        bool hasGround = false;

        /// <summary>
        /// Resets phase, the attack cycle position and the flag that guards the ground spawner.
        /// </summary>
        public override void InitData()
        {
            hasGround = false;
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
                    animator.Play(GetAttack());
                    attackCount++;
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
                    animator.Play(GetAttack()); attackCount++;
                    break;
            }
        }

        /// <summary>
        /// Cycles through three animation names for the current phase, indexed by attackCount
        /// modulo 3; only the third name differs per phase. Example: phase 1 with attackCount 5
        /// gives 5 % 3 = 2, "lazer".
        /// </summary>
        string GetAttack()
        {
            if (bossStep == 0)
            {
                string[] states = { "normal1", "23_shuangshou", "attack3" };
                return states[attackCount % states.Length];
            }
            else if (bossStep == 1)
            {
                string[] states = { "normal1", "23_shuangshou", "lazer" };
                return states[attackCount % states.Length];
            }
            else
            {
                string[] states = { "normal1", "23_shuangshou", "chongjibo" };
                return states[attackCount % states.Length];
            }
        }

        private void Update()
        {
            int step = bossStep;
            // Ratio of current life to the Life attribute, e.g. 0.5 at half health.
            float lifePercent = GetComponent<Monster>().m_currectLife / GetComponent<Monster>().GetActorAttribute(BuffType.Life);
            // Takes the first index whose threshold the ratio exceeds, so stepPercent works in
            // falling order: with {0.7, 0.4, 0} a ratio of 0.5 gives phase 1 and 0.2 gives phase
            // 2. If no threshold is exceeded the phase stays as it was.
            for (int index = 0; index < stepPercent.Length; index++)
            {
                if (lifePercent > stepPercent[index])
                {
                    step = index;
                    break;
                }
            }

            // Phases only move forward; regaining life never lowers bossStep.
            if (step > bossStep)
            {
                bossStep = step;
                StartCoroutine(SetBossWudi());
                // Moves the attack cycle to skillAttackCount % 3; with the default 3 the next
                // attack is "normal1".
                attackCount = skillAttackCount;
                if (bossStep > 1 && !hasGround)
                {
                    hasGround = true;
                    StartCoroutine("ShowGroundShpe");
                }
            }

        }

        /// <summary>
        /// Calls SetWudiAdd, shows the configured level-up effect for 2 seconds, and calls
        /// SetWudiDec after 1 second, so the two calls stay paired.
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
        /// Loops while the component runs coroutines, spawning one groundShapes entry every
        /// shapedelay seconds in round-robin order at the boss's feet.
        /// </summary>
        IEnumerator ShowGroundShpe()
        {
            int index = 0;
            while (true)
            {
                if (index >= groundShapes.Length)
                    index = 0;
                GameObject bu = GameObject.Instantiate(groundShapes[index], this.transform.position + new Vector3(0, 0.2f, 0), new Quaternion());
                bu.GetComponent<AttackBase>().shooter = this.gameObject;
                bu.GetComponent<AttackBase>().shooterLayer = this.gameObject.layer;
                // Each shape carries the boss's attack stats as read at spawn time, so later stat
                // changes affect only later shapes.
                bu.GetComponent<AttackBase>().shooterDamage = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.Attack);
                bu.GetComponent<AttackBase>().damageRate = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.AttackRate);
                bu.GetComponent<AttackBase>().cri = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.Cri);
                bu.GetComponent<AttackBase>().cridmg = this.gameObject.GetComponent<ActorBase>().GetActorAttribute(BuffType.CriDmg);

                Vector3 vp = new Vector3();
                vp.x = Random.Range(-1f, 1f);
                vp.z = Random.Range(-1f, 1f);
                vp.y = 0;
                // Random horizontal unit direction handed to OrbitBase with groundspeed and
                // groundlifetime; shapes without OrbitBase are destroyed after groundlifetime.
                vp.Normalize();
                if (bu.GetComponent<OrbitBase>() != null)
                {
                    bu.GetComponent<OrbitBase>().StartMove(
                    this.GetComponent<AIbase>().target.transform,
                    this.transform.position + new Vector3(0, 0.2f, 0),
                    vp, groundspeed, groundlifetime);
                }
                else
                {
                    Destroy(bu, groundlifetime);
                }
                index++;
                yield return new WaitForSeconds(shapedelay);
            }

        }
    }
}
