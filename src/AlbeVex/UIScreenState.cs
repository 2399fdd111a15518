using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A screen state of a UI Animator, played as its clip would: entering it switches off the
    /// screens in hide and on those in show (paths under the Animator's parent).
    /// </summary>
    public class UIScreenState : StateMachineBehaviour
    {
        public string[] show = new string[0];
        public string[] hide = new string[0];

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (string s in hide)
            {
                animator.transform.parent.Find(s).gameObject.SetActive(false);
            }
            foreach (string s in show)
            {
                animator.transform.parent.Find(s).gameObject.SetActive(true);
            }
        }
    }
}
