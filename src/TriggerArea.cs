/*
 * Stores inspector settings that are read elsewhere, and draws a green wire box of witgh by 2 by
 * height centered on the object; GetSize returns that same box size.
 */
using UnityEngine;
using AlbeVex;

public class TriggerArea : MonoBehaviour {

    public int witgh = 5;
    public int height = 5;
    [HideInInspector]
    public float radius = 2.0f;

    public int loadNumber = 1;

    public float loadDelay = 0;
    public float refreshDelay = 0.1f;

    public int triggerLevel = 0;

    public MonsterLoadType triggerLoadType;
    public MonsterType[] monsterlist;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, new Vector3(witgh, 2, height));
    }

    public Vector3 GetSize()
    {
        return new Vector3(witgh, 2, height);
    }
}
