/*
 * Each frame turns the move and shoot axes into the hero's MoveInput, ShootInput and ShootEnter,
 * after turning both vectors by the camera's yaw. While the shoot button is held, the ShootJoy
 * setting picks the aim. With 0, the hero aims at AssistantAiming's nearest target, or otherwise
 * swings the last aim toward movement or facing. Any other value uses the shoot stick and snaps to
 * a target in that direction, or falls back to movement or facing.
 */
using UnityEngine;
using System;

namespace AlbeVex
{
    /// <summary>
    /// Transforms input into character movement and shooting.
    /// </summary>
    public class InputControl : MonoBehaviour
    {
        public GameObject heroCamera;
        private Hero m_character;

        private AssistantAiming m_aiming;

        /// <summary>
        /// Last auto-aim direction; RotateTowards turns it gradually, and movement updates it while
        /// the player is not shooting.
        /// </summary>
        private Vector3 m_lastAutoShootVp = new Vector3();
        void Start()
        {
            m_aiming = GetComponent<AssistantAiming>();
            m_character = m_aiming.target.GetComponent<Hero>();
            m_lastAutoShootVp = m_character.transform.forward;
        }




        void Update()
        {
            // Fetched again each frame so a change of aiming target is picked up; a dead hero gets
            // no new input and keeps its previous values.
            m_character = m_aiming.target.GetComponent<Hero>();
            if (m_character.isDead)
            {
                return;
            }
            float inputX;
            float inputZ;

            //In this part input move X and move y. Later in aiming the shootX,shootY t the same as before
            inputX = GameInput.GameInputManager.GetAxis("MoveX");
            inputZ = GameInput.GameInputManager.GetAxis("MoveY");
            var movioninput = new Vector3(inputX, 0, inputZ);  //关键代码
            //when it is bigger than 0.4, normalize it; smaller input is doubled.
            if (movioninput.magnitude > 0.4f)
            {
                movioninput.Normalize();
            }
            else if (movioninput.magnitude > 0.0f)
            {
                // Example: a stick at 0.3 becomes 0.6, exactly 0.4 becomes 0.8, and 0.41 jumps to
                // 1 after normalizing.
                movioninput *= 2.0f;
            }

            inputX = GameInput.GameInputManager.GetAxis("ShootX");
            inputZ = GameInput.GameInputManager.GetAxis("ShootY");

            var shootInput = new Vector3(inputX, 0, inputZ);

            float cameraYDegree = heroCamera.GetComponent<VirtualCamera>().yDegree;
            // Rotates both vectors by minus the camera's yDegree about the vertical axis, so they
            // follow the camera's heading.
            movioninput = Quaternion.Euler(0, -cameraYDegree, 0) * movioninput;
            shootInput = Quaternion.Euler(0, -cameraYDegree, 0) * shootInput;
            bool entershoot = false;

            float presshoot = GameInput.GameInputManager.GetAxis("PressShoot");

            if (presshoot > 0)
                entershoot = true;


            if (entershoot)
            {
                int autoshoot = GameManager.GetGameManager().GetSettingFlag(SettingType.ShootJoy);
                if (autoshoot == 0)
                {
                    var target = m_aiming.GetNerlyTarget();
                    if (target != null)
                    {
                        Vector3 p = target.transform.position - m_character.transform.position;
                        p.y = 0;
                        shootInput = p.normalized;
                        m_lastAutoShootVp = shootInput;
                    }
                    else
                    {
                        if (movioninput.magnitude > 0)
                        {
                            // A maxRadiansDelta of 5 * deltaTime caps the turn at 5 radians per
                            // second, about 0.083 per frame at 60 fps; a magnitude delta of 0
                            // keeps the length.
                            shootInput = Vector3.RotateTowards(m_lastAutoShootVp, movioninput, 5.0f * Time.deltaTime, 0);
                        }
                        else
                        {
                            shootInput = Vector3.RotateTowards(m_lastAutoShootVp, m_character.transform.forward, 5.0f * Time.deltaTime, 0);
                        }
                        m_lastAutoShootVp = shootInput;
                    }


                }
                else
                {
                    // With no shoot-stick input, the hero fires along the movement direction, or
                    // along its facing when standing still.
                    if (shootInput.magnitude == 0.0f)
                    {
                        if (movioninput.magnitude > 0)
                        {
                            shootInput = movioninput;
                        }
                        else
                        {
                            shootInput = m_character.transform.forward;
                        }
                    }
                    else
                    {
                        // Snaps the stick direction onto a target that AssistantAiming finds in
                        // that direction, when there is one.
                        var target = m_aiming.GetDirTarget(shootInput);
                        if (target != null)
                        {

                            Vector3 p = target.transform.position - m_character.transform.position;
                            p.y = 0;
                            shootInput = p.normalized;
                        }
                    }
                }
            }
            else
            {
                if (movioninput.magnitude > 0)
                {
                    // Remembers the move direction so the next auto-aim starts turning from it.
                    m_lastAutoShootVp = movioninput;
                }
            }
            m_character.MoveInput = movioninput;
            m_character.ShootInput = shootInput;
            m_character.ShootEnter = entershoot;
        }


    }
}
