/*
 * Grows a trigger collider, sphere or box, from curve(0) to curve(1) times maxSize over speed
 * seconds, and sends HightLightFadeCube with a ColorEffectData to map objects it touches at the
 * chosen trigger point. Start adds the collider, and Update rescales it each frame, then either
 * restarts the cycle or destroys the object. The trigger callbacks read the same progress, m_delay
 * / speed, to pick the color value.
 */
using UnityEngine;
using AlbeVex;

public class MapCubeColorEffect : MonoBehaviour
{
    public enum ColliderType
    {
        Sphere = 1,
        Box = 2
    }
    public AnimationCurve curve;
    /// <summary>
    /// For Sphere only maxSize.x is used, as the radius scale; Box scales all three axes.
    /// </summary>
    public Vector3 maxSize; //Sphere maxSize(r,0,0)
    /// <summary>
    /// Length of one growth cycle in seconds; progress is m_delay / speed.
    /// </summary>
    public float speed;
    public ColliderType colliderType;
    public AnimationCurve colorcurve;
    public float flashTime = 1.0f;
    public bool isRepeat;

    /// <summary>
    /// Seconds elapsed in the current cycle, shared by Update and the trigger callbacks.
    /// </summary>
    float m_delay;

    public enum TriggerPoint
    {
        Begin = 1,
        Update = 2,
        End = 3,
    }

    public TriggerPoint triggerPoint = TriggerPoint.Begin;

    void Start()
    {
        m_delay = 0;
        AddColliderByType();

        transform.position = transform.position + new Vector3(0, 0.1f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // At the end of a cycle progress is clamped to 1. A repeating effect replaces its collider
        // and restarts from 0; otherwise the object is destroyed half a second later and keeps its
        // full size until then.
        if (m_delay >= speed)
        {
            m_delay = speed;
            if (isRepeat)
            {
                RemoveColliderByType();
                m_delay = 0;
                AddColliderByType();
            }
            else
            {
                Destroy(gameObject, 0.5f);
            }
        }
        // Example: speed 2 and 1 second elapsed give curve(0.5); a linear 0-to-1 curve with
        // maxSize.x 4 then makes a sphere radius of 2.
        float rate = (curve.Evaluate(m_delay / speed));
        if (colliderType == ColliderType.Sphere)
        {
            SphereCollider sphere = GetComponent<SphereCollider>();
            sphere.radius = rate * maxSize.x;
        }
        else if (colliderType == ColliderType.Box)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            box.size = maxSize * rate;
        }


        m_delay += Time.deltaTime;
    }

    void AddColliderByType()
    {
        if (colliderType == ColliderType.Sphere)
        {
            SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
            sphere.radius = curve.Evaluate(0) * maxSize.x;
            sphere.isTrigger = true;
        }
        else if (colliderType == ColliderType.Box)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.size = curve.Evaluate(0) * maxSize;
            box.isTrigger = true;
        }
    }

    void RemoveColliderByType()
    {
        if (colliderType == ColliderType.Sphere)
        {
            if (gameObject.GetComponent<SphereCollider>())
            {
                Destroy(gameObject.GetComponent<SphereCollider>());
            }
        }
        else if (colliderType == ColliderType.Box)
        {
            if (gameObject.GetComponent<BoxCollider>())
            {
                Destroy(gameObject.GetComponent<BoxCollider>());
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Begin and End react only to objects on the Map_floor layer, while Update reacts to
        // Map_static; DontRequireReceiver silently skips objects without the handler.
        if (triggerPoint == TriggerPoint.Begin && other.gameObject.layer == LayerMask.NameToLayer("Map_floor"))
        {
            ColorEffectData colordata = new ColorEffectData(flashTime, colorcurve.Evaluate(m_delay / speed));
            other.gameObject.SendMessage("HightLightFadeCube", colordata, SendMessageOptions.DontRequireReceiver);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (triggerPoint == TriggerPoint.Update && other.gameObject.layer == LayerMask.NameToLayer("Map_static"))
        {
            ColorEffectData colordata = new ColorEffectData(flashTime, colorcurve.Evaluate(m_delay / speed));
            other.gameObject.SendMessage("HightLightFadeCube", colordata, SendMessageOptions.DontRequireReceiver);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (triggerPoint == TriggerPoint.End && other.gameObject.layer == LayerMask.NameToLayer("Map_floor"))
        {
            ColorEffectData colordata = new ColorEffectData(flashTime, colorcurve.Evaluate(m_delay / speed));
            other.gameObject.SendMessage("HightLightFadeCube", colordata, SendMessageOptions.DontRequireReceiver);
        }
    }
}
