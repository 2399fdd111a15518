/*
 * Sets the material color property colorprop to startColor, then chains DOTween color tweens
 * through toColorList in order, each lasting the todelay entry with the same index.
 */
using UnityEngine;
using DG.Tweening;

public class MeshFade : MonoBehaviour
{
    public string colorprop;
    public Color startColor;
    public Color[] toColorList;
    public float[] todelay;

    void Start()
    {
        GetComponent<MeshRenderer>().material.SetColor(colorprop, startColor);
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < toColorList.Length; i++)
        {
            sequence.Append(GetComponent<Renderer>().material.DOColor(toColorList[i], colorprop, todelay[i]));
        }
    }
}
