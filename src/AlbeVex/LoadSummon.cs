/*
 * Sets up a summoned AutoBase object when its animator state starts, choosing by type how it
 * appears before the animator is sent to "show". Idle halves its scale, lifts it 2 units and
 * leaves m_moveto false, so OnStateUpdate flies it to loadPos at flyspeed, tweens it back to full
 * scale and then plays "show" with the effect. Scale snaps it to loadPos at a tenth of its scale,
 * spawns the effect and grows it back before "show"; any other type snaps to loadPos and plays
 * "show" at once.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

namespace AlbeVex
{
    public class LoadSummon : StateMachineBehaviour
    {
        public SummonType type = SummonType.Idle;
        public GameObject eff;

        AutoBase m_obj = null;
        public float flyspeed = 10f;
        bool m_moveto = false;
        Animator m_animator = null;

        Vector3 basescale;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_animator = animator;
            m_obj = animator.GetComponent<AutoBase>();
            // Read at each entry, so the size restored later is whatever scale the object had when
            // the state began.
            basescale = m_obj.transform.localScale;

            if (type == SummonType.Idle)
            {
                m_moveto = false;
                m_obj.transform.localScale = basescale * 0.5f;
                m_obj.transform.position += new Vector3(0f, 2, 0);
            }
            else if (type == SummonType.Scale)
            {
                m_moveto = true;
                m_obj.transform.position = m_obj.loadPos;
                m_obj.transform.localScale = basescale * 0.1f;

                if (eff != null)
                {
                    GameObject e = GameObject.Instantiate(eff, m_animator.transform.position, new Quaternion());
                    Destroy(e, 3f);
                }

                m_obj.transform.DOScale(basescale, 0.6f).SetEase(Ease.OutBack).OnComplete(GotoStart);
            }
            else
            {
                m_obj.transform.position = m_obj.loadPos;
                m_moveto = true;
                GotoStart();
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            //切换状态
            if (!m_moveto)
            {
                m_obj.transform.position = Vector3.MoveTowards(m_obj.transform.position, m_obj.loadPos, flyspeed * Time.deltaTime);
                // MoveTowards returns loadPos itself once the gap is within one step, so this test
                // is reached; m_moveto is set at once so the scale tween starts only one time.
                if (m_obj.transform.position == m_obj.loadPos)
                {
                    m_moveto = true;
                    m_obj.transform.DOScale(basescale, 0.6f).SetEase(Ease.OutBack).OnComplete(GotoStartEff);
                }
            }
        }

        void GotoStartEff()
        {
            m_animator.Play("show");
            if (eff != null)
            {
                GameObject e = GameObject.Instantiate(eff, m_animator.transform.position, new Quaternion());
                Destroy(e, 3f);
            }
        }

        void GotoStart()
        {
            m_animator.Play("show");
        }
    }
}
