using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The heroes (prefabs prefeb/actor/&lt;actorID&gt;) in display order, with their gem price,
    /// story text and life-bar name picture at the same index.
    /// </summary>
    public class ActorConfig : MonoBehaviour
    {
        public GameObject[] actorlist;
        public int[] pricelist;
        public string[] actordes;
        public Sprite[] lifebarNamePic;

        public static ActorConfig g_actorconfig = null;

        public static ActorConfig GetIns()
        {
            if (g_actorconfig == null)
            {
                g_actorconfig = GameObject.Instantiate(Resources.Load("prefeb/config/ActorConfig") as GameObject).GetComponent<ActorConfig>();
                DontDestroyOnLoad(g_actorconfig.gameObject);
            }
            return g_actorconfig;
        }

        /// <summary>
        /// Index of the hero with this actorID, or -1.
        /// </summary>
        public int GetActorIndex(string actorID)
        {
            for (int i = 0; i < actorlist.Length; i++)
            {
                if (actorlist[i].GetComponent<Hero>().actorID == actorID)
                {
                    return i;
                }
            }
            return -1;
        }

        public string GetActorDes(string actorID)
        {
            return actordes[GetActorIndex(actorID)];
        }

        public int GetActorPrice(string actorID)
        {
            return pricelist[GetActorIndex(actorID)];
        }

        public Sprite GetActorLifeBarNamePic(string actorID)
        {
            return lifebarNamePic[GetActorIndex(actorID)];
        }
    }
}
