/*
 * Logs Mathf.Atan2 angles in degrees for twelve sample vectors, two in each quadrant plus the four
 * axis directions, to show the sign and range of the result.
 */
using UnityEngine;

public class TestAtan2 : MonoBehaviour
{
    void Start()
    {
        // Atan2 takes y before x, so Atan2(1, 2) is the vector labeled 2,1, about 26.57 degrees.
        float a = Mathf.Atan2(1, 2) * Mathf.Rad2Deg;
        Debug.Log("vector 2,1 = " + a);
        a = Mathf.Atan2(2, 1) * Mathf.Rad2Deg;
        Debug.Log("vector 1,2 = " + a);

        a = Mathf.Atan2(2, -1) * Mathf.Rad2Deg;
        Debug.Log("vector -1,2 = " + a);
        a = Mathf.Atan2(1, -2) * Mathf.Rad2Deg;
        Debug.Log("vector -2,1 = " + a);

        // Third-quadrant vectors come out negative, e.g. -2,-1 gives about -153.43.
        a = Mathf.Atan2(-1, -2) * Mathf.Rad2Deg;
        Debug.Log("vector -2,-1 = " + a);
        a = Mathf.Atan2(-2, -1) * Mathf.Rad2Deg;
        Debug.Log("vector -1,-2 = " + a);

        a = Mathf.Atan2(-2, 1) * Mathf.Rad2Deg;
        Debug.Log("vector 1,-2 = " + a);
        a = Mathf.Atan2(-1, 2) * Mathf.Rad2Deg;
        Debug.Log("vector 2,-1 = " + a);

        a = Mathf.Atan2(0, 1) * Mathf.Rad2Deg;
        Debug.Log("vector 1,0 = " + a);
        a = Mathf.Atan2(1, 0) * Mathf.Rad2Deg;
        Debug.Log("vector 0,1 = " + a);

        a = Mathf.Atan2(0, -1) * Mathf.Rad2Deg;
        Debug.Log("vector -1,0 = " + a);
        a = Mathf.Atan2(-1, 0) * Mathf.Rad2Deg;
        Debug.Log("vector 0,-1 = " + a);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
