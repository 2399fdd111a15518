/*
 * Holds inspector-assigned references to six scene components, one field per type, with no logic
 * of its own.
 */
using UnityEngine;

public class CubeEditorConfig : MonoBehaviour
{
    public MapCubeInfor mapCubeInfor;
    public ChestPoint chestPoint;
    public EndPoint endPoint;
    public LanchPoint lanchPoint;
    public MonsterLoadPoint monsterLoadPoint;
    public TriggerArea triggerArea;
}
