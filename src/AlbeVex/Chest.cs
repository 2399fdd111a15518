/*
 * When an object on the Hero layer enters, spawns one copy of each loot prefab at the chest,
 * starts each drifting along +x, and destroys the chest.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class Chest : MonoBehaviour
    {
        public GameObject[] lootList;
        public int[] numberList;

        private void OnTriggerEnter(Collider other)
        {
            if (LayerMask.LayerToName(other.gameObject.layer) == "Hero")
            {
                for (int i = 0; i < this.lootList.Length; i++)
                {
                    GameObject loot = Object.Instantiate<GameObject>(this.lootList[i]);
                    loot.transform.position = base.transform.position;
                    // Every loot prefab must carry a GunEnergy component, or this line throws.
                    loot.GetComponent<GunEnergy>().startMovePos = new Vector3(1f, 0f, 0f);
                }
                Object.Destroy(base.gameObject);
            }
        }

        private void OnTriggerExit(Collider other)
        {
        }

        private void OnTriggerStay(Collider other)
        {
        }
    }
}
