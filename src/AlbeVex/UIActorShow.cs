using UnityEngine;
using UnityEngine.UI;

namespace AlbeVex
{
    /// <summary>
    /// Hero stage of the old lobby: one hero model of actorlist stands shown at a time, and the
    /// arrow buttons show only where another hero lies that way.
    /// </summary>
    public class UIActorShow : MonoBehaviour
    {
        public GameObject[] actorlist;
        public Button leftbtn;
        public Button rightbtn;

        private GameObject m_actor;

        void Awake()
        {
            // Starts on the current hero, or the first one when it is not on the stage.
            GameObject actor = actorlist[0];
            foreach (GameObject a in actorlist)
            {
                if (a.GetComponent<Hero>().actorID == GameManager.GetGameManager().GetCurrectHeroID())
                {
                    actor = a;
                }
            }
            ChangeActor(actor);
        }

        public void ChangeActor(GameObject actor)
        {
            m_actor = actor;
            // The hero on the stage is the lobby's current hero (talent upgrades reset its stats).
            AutoGameControl.GetIns().currectHero = actor.GetComponent<Hero>();
            foreach (GameObject a in actorlist)
            {
                a.SetActive(a == actor);
            }
        }

        public GameObject GetCurrectActor()
        {
            return m_actor;
        }

        public void ResetActorBtn()
        {
            int index = System.Array.IndexOf(actorlist, m_actor);
            leftbtn.gameObject.SetActive(index > 0);
            rightbtn.gameObject.SetActive(index < actorlist.Length - 1);
        }
    }
}
