/*
 * Base class holding a trigger level and a witgh by height footprint.
 */
using UnityEngine;

public class TriggerEditorBase : MonoBehaviour {

    public int triggerLevel = 0;

    public int witgh = 5;
    public int height = 5;
}
