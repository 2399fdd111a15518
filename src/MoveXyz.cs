/*
 * Slides the object along moveDir from its starting local position, covering the full offset every
 * moveTime seconds, then snapping back to repeat.
 */
using UnityEngine;

public class MoveXyz : MonoBehaviour
{
    public int moveType = 1;
    public Vector3 moveDir;
    public float moveTime;

    Vector3 basepos;
    float m_delay;

    // Use this for initialization
    void Start()
    {
        basepos = transform.localPosition;
        m_delay = 0;
    }

    // Update is called once per frame
    void Update()
    {
        m_delay += Time.deltaTime;
        // Subtracting keeps leftover time, e.g. moveTime 1 with 2.3 accumulated leaves 0.3.
        while (m_delay > moveTime)
        {
            m_delay -= moveTime;
        }
        transform.localPosition = basepos + moveDir * (m_delay / moveTime);
    }
}
