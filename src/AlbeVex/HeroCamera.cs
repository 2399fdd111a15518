/*
 * Moves a camera that keeps a fixed distance and angle from a look point on the ground and re-aims
 * at it every LateUpdate. Each frame GetCameraMoveDir picks a shift for the look point based on
 * camereMoveType. Follow heads straight for the target, Rect moves only once the target leaves a
 * viewport rectangle, and RoomRect and Room also clamp that shift to a room rectangle on the plane
 * y = 0. The look point steps toward the shift at moveSpeed units per second and gets an x offset
 * from the shake curve while a shake runs. The camera then sits at the look point plus the
 * GetCameraPostion offset. roomRect feeds GetCameraRoomRect, which pads it or falls back to a
 * large default area.
 */
using UnityEngine;

namespace AlbeVex
{
    public class HeroCamera : MonoBehaviour
    {
        public GameObject m_target;
        /// <summary>
        /// None and Follow are handled identically in GetCameraMoveDir: both head straight for the
        /// target.
        /// </summary>
        public CameraMoveType camereMoveType = CameraMoveType.Follow;

        /// <summary>
        /// Distance from the look point to the camera; it is also handed to GameSound at Start.
        /// </summary>
        public float camerades = 15;
        /// <summary>
        /// Elevation above the ground plane in degrees; yDegree turns the camera about the vertical
        /// axis, and 0 puts it on the -z side of the look point.
        /// </summary>
        public float degree = 45;
        public float yDegree;
        public float moveSpeed = 4;

        /// <summary>
        /// Viewport-space rectangle (0..1 on both axes) used as a dead zone by the Rect, RoomRect
        /// and Room modes.
        /// </summary>
        public Rect moveScreenRect;
        /// <summary>
        /// Ground bounds where the Rect's x and y stand for world x and z; a width of 0 or less
        /// means no room and selects the defaults.
        /// </summary>
        [HideInInspector]
        public Rect roomRect;

        [HideInInspector]
        public AnimationCurve shakeCurve;
        [HideInInspector]
        public float shakeTime = 0.5f;

        /// <summary>
        /// Ground point the camera aims at; it trails the target smoothly instead of snapping to
        /// it.
        /// </summary>
        private Vector3 m_lookpos = Vector3.zero;
        private Vector3 m_moveDir = Vector3.zero;
        /// <summary>
        /// Remaining shake time, counted down in LateUpdate; any value above 0 means a shake is
        /// running.
        /// </summary>
        private float m_shakeDelay = 0;

        private GameObject m_otherTarget;

        void Start()
        {
            GameSound.GetIns().SetCamera(transform, camerades);
            m_moveDir = Vector3.zero;
            m_shakeDelay = 0;
            // Snapping here matters because m_lookpos starts at the world origin, so without it
            // the camera would first glide over from there.
            SetCameraToActor();
        }

        /// <summary>
        /// Places the camera on the target at once, with no smoothing; does nothing while m_target
        /// is null.
        /// </summary>
        public void SetCameraToActor()
        {
            if (m_target != null)
            {
                m_lookpos = m_target.transform.position;
                transform.position = m_lookpos + GetCameraPostion();
                transform.LookAt(m_lookpos);
            }
        }
        /// <summary>
        /// Spherical offset of length camerades: with camerades 15, degree 45 and yDegree 0, y =
        /// 15·sin45 ≈ 10.61, horizontal = 10.61, x = 0, z ≈ -10.61.
        /// </summary>
        public Vector3 GetCameraPostion()
        {
            float yOffset = camerades * Mathf.Sin(degree * Mathf.Deg2Rad);
            float xzOffset = camerades * Mathf.Cos(degree * Mathf.Deg2Rad);
            float xOffset = xzOffset * Mathf.Sin(yDegree * Mathf.Deg2Rad);
            float zOffset = -xzOffset * Mathf.Cos(yDegree * Mathf.Deg2Rad);

            return new Vector3(xOffset, yOffset, zOffset);
        }

        void LateUpdate()
        {
            if (m_target != null)
            {
                m_moveDir = GetCameraMoveDir();
                float moveSpeed = GetCameraMoveSpeed();
                // MoveTowards caps the step at deltaTime·moveSpeed and stops exactly at m_lookpos
                // + dir; at speed 4 and 60 fps a frame moves at most about 0.067 units. The local
                // moveSpeed hides the field of the same name.
                m_lookpos = Vector3.MoveTowards(m_lookpos, m_moveDir + m_lookpos, Time.deltaTime * moveSpeed);
                if (m_shakeDelay > 0)
                {
                    // The shake offset is added to m_lookpos itself, so it carries into the next
                    // frame's starting point.
                    m_lookpos += GetShakePos(m_shakeDelay);
                    m_shakeDelay -= Time.deltaTime;
                }
                // Position is set before LookAt so the rotation is computed from the new position.
                transform.position = m_lookpos + GetCameraPostion();
                transform.LookAt(m_lookpos);
            }
        }

        public float GetCameraMoveSpeed()
        {
            return moveSpeed;
        }


        /// <summary>
        /// Returns a world-space shift to add to m_lookpos. It reads m_target without a null check
        /// and relies on LateUpdate's guard. Any move type not listed here gives a zero vector.
        /// </summary>
        public Vector3 GetCameraMoveDir()
        {
            Vector3 dir = new Vector3();
            if (camereMoveType == CameraMoveType.None)
            {
                dir = m_target.transform.position - m_lookpos;
            }
            else if (camereMoveType == CameraMoveType.Follow)
            {
                dir = m_target.transform.position - m_lookpos;
            }
            else if (camereMoveType == CameraMoveType.Rect)
            {
                dir = GetMoveRectDir();
            }
            else if (camereMoveType == CameraMoveType.RoomRect)
            {
                // Clamps the proposed look point into the room shrunk by 6 units per side. For
                // example, with a clamp range of x 5..15, m_lookpos.x 14 and dir.x 3, the new x of
                // 17 becomes 15, so dir.x becomes 1.
                dir = GetMoveRectDir();
                Rect lookrect = GetLookAtRectByRoomRect();
                Vector3 newlookpos = m_lookpos + dir;
                if (lookrect.Contains(new Vector2(newlookpos.x, newlookpos.z)) == false)
                {
                    if (newlookpos.x < lookrect.xMin)
                    {
                        newlookpos.x = lookrect.xMin;
                    }
                    if (newlookpos.x > lookrect.xMax)
                    {
                        newlookpos.x = lookrect.xMax;
                    }
                    if (newlookpos.z < lookrect.yMin)
                    {
                        newlookpos.z = lookrect.yMin;
                    }
                    if (newlookpos.z > lookrect.yMax)
                    {
                        newlookpos.z = lookrect.yMax;
                    }
                    dir = newlookpos - m_lookpos;
                }
            }
            else if (camereMoveType == CameraMoveType.Room)
            {
                // Room mode bounds the camera by what it actually shows: the room's corners are
                // projected into the viewport and the view's ground edges are compared with the
                // room edges.
                dir = GetMoveRectDir();
                Rect viewrect = GetRoomViewRect();
                // A viewport width under 1 means the whole padded room fits across the screen, so
                // x simply centres on the room.
                if (viewrect.width < 1)
                {
                    dir.x = GetCameraRoomRect().center.x - m_lookpos.x;
                }
                else if (viewrect.xMin > 0)
                {
                    if (dir.x <= 0)
                    {
                        Vector3 viewpos = GetWorldPlanePosByViewPos(new Vector3(0, 0, 12));
                        dir.x = GetCameraRoomRect().xMin - viewpos.x;
                    }
                }
                else if (viewrect.xMax < 1)
                {
                    if (dir.x >= 0)
                    {
                        Vector3 viewpos = GetWorldPlanePosByViewPos(new Vector3(1, 0, 12));
                        dir.x = GetCameraRoomRect().xMax - viewpos.x;
                    }
                }
                else
                {
                    // Both room edges lie off screen, so the move is shortened to stop a view edge
                    // crossing a room edge. For example, with leftpos.x 2, room xMin 0 and dir.x
                    // -5, the limit is -2, which is greater than -5, so dir.x becomes -2.
                    Vector3 leftpos = GetWorldPlanePosByViewPos(new Vector3(0, 0, 12));
                    Vector3 rightpos = GetWorldPlanePosByViewPos(new Vector3(1, 0, 12));
                    if (dir.x < 0)
                    {
                        if (GetCameraRoomRect().xMin - leftpos.x > dir.x)
                        {
                            dir.x = GetCameraRoomRect().xMin - leftpos.x;
                        }
                    }
                    else if (dir.x > 0)
                    {
                        if (GetCameraRoomRect().xMax - rightpos.x < dir.x)
                        {
                            dir.x = GetCameraRoomRect().xMax - rightpos.x;
                        }
                    }
                }

                // Same scheme for world z, using the viewport rows at y = 0 and y = 1 and the
                // rectangle's y range as z.
                if (viewrect.height < 1)
                {
                    dir.z = GetCameraRoomRect().center.y - m_lookpos.z;
                }
                else if (viewrect.yMin > 0)
                {
                    if (dir.z <= 0)
                    {
                        Vector3 viewpos = GetWorldPlanePosByViewPos(new Vector3(0, 0, 12));
                        dir.z = GetCameraRoomRect().yMin - viewpos.z;
                    }
                }
                else if (viewrect.yMax < 1)
                {
                    if (dir.z >= 0)
                    {
                        Vector3 viewpos = GetWorldPlanePosByViewPos(new Vector3(0, 1, 12));
                        dir.z = GetCameraRoomRect().yMax - viewpos.z;
                    }
                }
                else
                {
                    Vector3 upos = GetWorldPlanePosByViewPos(new Vector3(0, 0, 12));
                    Vector3 downpos = GetWorldPlanePosByViewPos(new Vector3(0, 1, 12));
                    if (dir.z < 0)
                    {
                        if (GetCameraRoomRect().yMin - upos.z > dir.z)
                        {
                            dir.z = GetCameraRoomRect().yMin - upos.z;
                        }
                    }
                    else if (dir.z > 0)
                    {
                        if (GetCameraRoomRect().yMax - downpos.z < dir.z)
                        {
                            dir.z = GetCameraRoomRect().yMax - downpos.z;
                        }
                    }
                }
            }
            return dir;
        }
        /// <summary>
        /// Intersects the viewport ray with the plane y = 0, where d = -origin.y / direction.y. For
        /// an origin at y 10.6 and a direction y of -0.7, d ≈ 15.1. A horizontal ray gives an
        /// infinite d.
        /// </summary>
        private Vector3 GetWorldPlanePosByViewPos(Vector3 viewpos)
        {
            Ray r = GetComponent<Camera>().ViewportPointToRay(viewpos);
            float d = (-r.origin.y / r.direction.y);
            return r.GetPoint(d);
        }
        /// <summary>
        /// Returns zero while the target's viewport point is inside moveScreenRect. Otherwise it
        /// clamps that point to the rectangle's border and projects it onto the ground, so that
        /// subtracting it from the target position shifts the view until the target sits on the
        /// border.
        /// </summary>
        private Vector3 GetMoveRectDir()
        {
            Vector3 dir = new Vector3();
            Camera cam = GetComponent<Camera>();
            Vector3 heropos = cam.WorldToViewportPoint(m_target.transform.position);

            if (moveScreenRect.Contains(new Vector2(heropos.x, heropos.y)) == true)
            {
                dir = new Vector3();
            }
            else
            {

                Vector3 newviewpos = new Vector3();
                bool xshow = false;
                bool yshow = false;
                if (heropos.x < moveScreenRect.xMin)
                {
                    newviewpos.x = moveScreenRect.xMin;
                    xshow = true;
                }
                else if (heropos.x > moveScreenRect.xMax)
                {
                    newviewpos.x = moveScreenRect.xMax;
                    xshow = true;
                }
                else
                {
                    newviewpos.x = heropos.x;
                }

                if (heropos.y < moveScreenRect.yMin)
                {
                    newviewpos.y = moveScreenRect.yMin;
                    yshow = true;
                }
                else if (heropos.y > moveScreenRect.yMax)
                {
                    newviewpos.y = moveScreenRect.yMax;
                    yshow = true;
                }
                else
                {
                    newviewpos.y = heropos.y;
                }
                newviewpos.z = heropos.z;
                dir = m_target.transform.position - GetWorldPlanePosByViewPos(newviewpos);
                // The screen-axis flags are applied to world x and z, so an axis still inside the
                // rectangle contributes no movement.
                if (xshow == false)
                {
                    dir.x = 0;
                }
                if (yshow == false)
                {
                    dir.z = 0;
                }
                // Movement stays on the ground plane even when the target is above y = 0.
                dir.y = 0;
            }
            return dir;
        }
        /// <summary>
        /// Gives the padded room in viewport units, so a width or height under 1 means the room is
        /// smaller than the screen on that axis. With no room it returns a 1000-unit rectangle,
        /// which sends Room mode into its edge-limiting branches.
        /// </summary>
        public Rect GetRoomViewRect()
        {
            Rect rect = new Rect();
            if (roomRect.width > 0)
            {
                Camera cam = GetComponent<Camera>();
                Vector3 leftbottompos = cam.WorldToViewportPoint(new Vector3(GetCameraRoomRect().xMin, 0, GetCameraRoomRect().yMin));
                Vector3 rightbottompos = cam.WorldToViewportPoint(new Vector3(GetCameraRoomRect().xMax, 0, GetCameraRoomRect().yMin));
                Vector3 lefttoppos = cam.WorldToViewportPoint(new Vector3(GetCameraRoomRect().xMin, 0, GetCameraRoomRect().yMax));
                Vector3 righttoppos = cam.WorldToViewportPoint(new Vector3(GetCameraRoomRect().xMin, 0, GetCameraRoomRect().yMin));

                rect.xMin = leftbottompos.x;
                rect.xMax = rightbottompos.x;
                rect.yMin = righttoppos.y;
                rect.yMax = lefttoppos.y;
            }
            else
            {
                rect.x = -10;
                rect.y = -10;
                rect.width = 1000;
                rect.height = 1000;
            }
            return rect;
        }

        /// <summary>
        /// Shrinks the padded room by 6 units per side. A padded rectangle at x 0 and width 20
        /// becomes 6..14, while one 10 wide collapses to width 0 at its centre x of 5, pinning the
        /// look point there.
        /// </summary>
        public Rect GetLookAtRectByRoomRect()
        {
            Rect rect = GetCameraRoomRect();
            float xspace = 6;
            float yspace = 6;
            if (rect.width > xspace * 2)
            {
                rect.x = rect.x + xspace;
                rect.width = rect.width - xspace * 2;
            }
            else
            {
                rect.x = GetCameraRoomRect().center.x;
                rect.width = 0;
            }
            if (rect.height > yspace * 2)
            {
                rect.y = rect.y + yspace;
                rect.height = rect.height - yspace * 2;
            }
            else
            {
                rect.y = GetCameraRoomRect().center.y;
                rect.height = 0;
            }
            return rect;
        }

        /// <summary>
        /// Moves only the look point; the camera follows on the next LateUpdate.
        /// </summary>
        public void SetLookPos(Vector3 pos)
        {
            m_lookpos = pos;
        }

        public void SetShakeCurve(AnimationCurve curve)
        {
            this.shakeCurve = curve;
        }

        /// <summary>
        /// Restarts any running shake, and stime also becomes the length used to normalise the
        /// curve.
        /// </summary>
        public void ShakeCamera(float stime)
        {
            shakeTime = stime;
            m_shakeDelay = shakeTime;
        }
        /// <summary>
        /// Only x is shaken. With shakeTime 0.5 and time 0.25, the curve is sampled at 0.5 and
        /// scaled by 0.25, so the offset fades as time runs out. Times outside (0, shakeTime]
        /// return zero, which also avoids dividing by a shakeTime of 0.
        /// </summary>
        public Vector3 GetShakePos(float time)
        {
            float xdegree = 0;
            if (time > 0 && time <= shakeTime)
            {
                xdegree = shakeCurve.Evaluate(1 - time / shakeTime);
                xdegree *= (time / shakeTime) * (time / shakeTime);
            }
            return new Vector3(xdegree, 0, 0);
        }

        /// <summary>
        /// Camera position for a given look point, computed without moving the camera.
        /// </summary>
        public Vector3 GetCameraPosByTargetpPos(Vector3 pos)
        {
            return pos + GetCameraPostion();
        }

        /// <summary>
        /// Pads roomRect by 1 unit per side, so (0, 0, 10, 8) becomes (-1, -1, 12, 10). A
        /// non-positive width yields (-10, -10, 1000, 1000).
        /// </summary>
        public Rect GetCameraRoomRect()
        {
            float roomradius = 1f;
            Rect rect = new Rect();
            if (roomRect.width > 0)
            {
                rect.x = roomRect.x - roomradius;
                rect.y = roomRect.y - roomradius;
                rect.width = roomRect.width + roomradius * 2;
                rect.height = roomRect.height + roomradius * 2;
            }
            else
            {
                rect.x = -10;
                rect.y = -10;
                rect.width = 1000;
                rect.height = 1000;
            }
            return rect;
        }
    }
}
