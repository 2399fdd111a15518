// Stand-in of the third-party highlighting asset (not the asset): an object's flashing outline, kept as state only; nothing is drawn.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    private bool m_flashing;
    private Color m_color1;
    private Color m_color2;
    private float m_freq;

    public void FlashingOn(Color color1, Color color2, float freq)
    {
        m_color1 = color1;
        m_color2 = color2;
        m_freq = freq;
        m_flashing = true;
    }

    public void FlashingOff()
    {
        m_flashing = false;
    }
}
