/*
 * Stores timing, direction and object settings for use elsewhere, draws its witgh by 2 by height
 * footprint as a green wire box, and passes show and hide calls on to its direct children.
 */
using UnityEngine;

public class TriggerWall : TriggerEditorBase {

    public float turnOnTime = 0.5f;
    public float turnOffTime = 0.5f;

    public Vector3 turnOnDir;
    public Vector3 turnOffDir;

    public float moveDelay = 0;

    public GameObject[] triggerareas;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, new Vector3(witgh, 2, height));
    }
    public Vector3 GetSize()
    {
        return new Vector3(witgh, 2, height);
    }

    public void PlayShow()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children without a PlayShow method are skipped instead of raising an error; deeper
            // descendants are not reached directly.
            transform.GetChild(i).SendMessage("PlayShow", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void PlayHide()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Same relay for PlayHide.
            transform.GetChild(i).SendMessage("PlayHide", SendMessageOptions.DontRequireReceiver);
        }
    }
}
