using UnityEngine;
using DG.Tweening;

namespace AlbeVex
{
    /// <summary>
    /// Keeps the camera camerades away from a look point, raised by degree above the horizontal
    /// behind it on -z, and eases the point toward targetPos.
    /// </summary>
    public class UICamera : MonoBehaviour
    {
        public Vector3 targetPos;
        public float camerades = 10;
        public float degree = 15;
        public float moveSpeed = 20;
        private Vector3 m_lookpos;

        // Start is called before the first frame update
        void Start()
        {
            SetCameraToPos();
        }

        // Update is called once per frame
        void LateUpdate()
        {
            // Moves at most moveSpeed units per second, so the camera never overshoots targetPos.
            m_lookpos = Vector3.MoveTowards(m_lookpos, targetPos, Time.deltaTime * moveSpeed);
            // Example: distance 10 at 15 degrees gives an offset of y ≈ 2.59 and z ≈ -9.66.
            transform.position = m_lookpos + new Vector3(0, camerades * Mathf.Sin(degree * Mathf.Deg2Rad),
                            -camerades * Mathf.Cos(degree * Mathf.Deg2Rad));
            transform.LookAt(m_lookpos);
        }
        /// <summary>
        /// Snaps to targetPos with no easing, for use on start or when a jump is wanted.
        /// </summary>
        public void SetCameraToPos()
        {
            m_lookpos = targetPos;
            transform.position = m_lookpos + new Vector3(0, camerades * Mathf.Sin(degree * Mathf.Deg2Rad),
                -camerades * Mathf.Cos(degree * Mathf.Deg2Rad));
            transform.LookAt(m_lookpos);
        }
        /// <summary>
        /// マウスクリクによりゲームのフィールド上に今どこをみているかを求めて
        /// </summary>
        /// <param name="uipos">uipos部屋　 x > (0,1)  y > (0,1)</param>
        public void SetTargetPosByScreenPos(Vector3 uipos)
        {
            Ray rayScene = GetComponent<Camera>().ViewportPointToRay(uipos);
            Debug.Log("r cast origin: = " + rayScene.origin);
            Debug.Log("r cast direction: = " + rayScene.direction);
            // Solves for the ray's crossing of the plane y = 1. A horizontal ray, with direction.y
            // of 0, divides by zero.
            float multi = -(rayScene.origin.y -1 )/ rayScene.direction.y; //プレーション　の　高さを求めて
            Vector3 pos = rayScene.origin + rayScene.direction * multi; //ゲーム部屋のポジッション

            // Mirrors targetPos about the hit point, so targetPos becomes 2 * targetPos - pos.
            targetPos = targetPos - pos + targetPos;
           
        }
       
    }
}
