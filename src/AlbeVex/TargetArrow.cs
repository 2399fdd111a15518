/*
 * Points an arrow along a navmesh path from a source to a target and keeps a marker over the
 * target. Update recomputes the path every recheckTime seconds and turns toward the next corner at
 * 90 degrees per second. The arrow destroys itself when either transform is gone or the last
 * corner is reached.
 */
using UnityEngine;
using UnityEngine.AI;

namespace AlbeVex
{
	public class TargetArrow : MonoBehaviour
	{
		public float recheckTime;
		private Transform sourcetrans;
		private Transform targettrans;
		private GameObject downarr;
		private float stopdes;
		private float m_delay = 0f;
		private NavMeshPath m_path = null;
		private Vector3[] m_vectors = null;
		private int index = 0;

		// Use this for initialization
		public void SetArrow (Transform sourse,Transform target,float removedes = 2) {
			this.sourcetrans = sourse;
			this.targettrans = target;
			this.stopdes = removedes;
			downarr = Instantiate (AutoMapConfig.GetIns().downArrow);
			downarr.transform.SetParent (this.transform);
			downarr.transform.position = targettrans.position;
			this.UpdatePath ();
			// A very large rotation speed lets the first RotateTowards reach the look rotation in
			// one step.
			this.UpdatePosition (900000);
		}

		public void UpdatePath()
		{
			if (targettrans == null || sourcetrans == null) {
				m_path = null;
				return;
			}
			m_path = new NavMeshPath ();
			NavMesh.CalculatePath (sourcetrans.position,targettrans.position, -1, m_path);
			// corners[0] is the start, so steering begins at index 1. When the path has no usable
			// corners, a straight segment from source to target is used. Every recompute restarts
			// at corner 1 of the new path.
			if (m_path.corners.Length > 1) {
				this.index = 1;
				m_vectors = m_path.corners;
			} else {
				this.index = 1;
				m_vectors = new Vector3[2];
				m_vectors [0] = sourcetrans.transform.position;
				m_vectors [1] = targettrans.position;
			}
		}

		public void UpdatePosition(float rotatespeed)
		{
			if (targettrans == null || sourcetrans == null) {
				Destroy (this.gameObject);
				return;
			}
			if (m_path == null) {
				return;
			}

			this.transform.position = sourcetrans.position;
			downarr.transform.position = targettrans.position;

			if (index < m_vectors.Length) {
				Vector3 corner = m_vectors [index];
				Vector3 toCorner = corner - this.transform.position;
				// Within stopdes of a corner, the next corner is taken, at most one per frame;
				// passing the last corner means the target is reached.
				if (toCorner.magnitude < stopdes) {
					index++;
				}

				if (index < m_vectors.Length) {
					toCorner = m_vectors [index] - this.transform.position;
					Quaternion lookRotation = Quaternion.LookRotation (toCorner);
					this.transform.rotation = Quaternion.RotateTowards (this.transform.rotation, lookRotation, rotatespeed * Time.deltaTime);
				} else {
					Destroy (this.gameObject);
				}
			}else{
				Destroy (this.gameObject);
			}
		}

		void Update()
		{
			m_delay += Time.deltaTime;
			if (m_delay > recheckTime) {
				// Subtracting instead of zeroing keeps the overshoot, so rechecks stay on the
				// recheckTime grid.
				this.m_delay -= this.recheckTime;
				UpdatePath ();
			}
			UpdatePosition (90);
		}
	}
}
