/*
 * Scene test helper: it starts the first group music, tweens cube three times, and logs the name
 * of whatever collider a left click hits through this object's camera.
 */
using UnityEngine;
using AlbeVex;
using DG.Tweening;

namespace AlbeVex
{
    public class UITouch : MonoBehaviour
    {
        public Transform cube;

        static TweenCallback amr;

        void Awake()
        {

            GameSound.GetIns().PlayMusic(GameSound.GetIns().groupbgm[0]);
        }

        // Use this for initialization
        void Start()
        {

            // Moves to local (1,1,1) over 2 s; with three loops, "end" is logged once after the
            // third.
            cube.DOLocalMove(new Vector3(1, 1, 1),2f).SetLoops(3).OnComplete(() => {
                Debug.Log("end");
            });
        }


        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Needs a Camera on this same object.
                Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

                RaycastHit hitinfo;

                // Hits beyond 1000 units are ignored.
                if (Physics.Raycast(ray, out hitinfo, 1000))
                {
                    Debug.Log(hitinfo.collider.name);
                }
            }

        }


    }

}
