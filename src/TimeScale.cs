using UnityEngine;

/// <summary>
/// Writes the global Time.timeScale every frame, overriding any other writer. Zero halts
/// deltaTime-driven motion.
/// </summary>
public class TimeScale : MonoBehaviour
{
    [Range(0f, 1f)]
    public float timescale = 1.0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Time.timeScale = timescale;
    }
}
