/*
 * Moves the camera smoothly toward a target, keeping the starting z offset. It leads the target
 * along x after noticeable horizontal movement. Start detaches the camera from its parent and
 * records the target's position. Update calls Start again and skips that frame whenever the target
 * changes. The look-ahead jumps to lookAheadFactor units in the direction of a large per-frame x
 * move; otherwise it decays toward zero. Damping serves as SmoothDamp's smooth time.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;
        public float damping = 1;
        public float lookAheadFactor = 3;
        public float lookAheadReturnSpeed = 0.5f;
        public float lookAheadMoveThreshold = 0.1f;

        private Transform lastTarget;
        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;


        // Use this for initialization
        private void Start()
        {
        	if (target == null) return;

            m_LastTargetPosition = target.position;
            m_OffsetZ = (transform.position - target.position).z;
            transform.parent = null;
        }


        // Update is called once per frame
        private void Update()
        {
            if (target == null) return;
            // re-initialise when the followed target changes
            if (target != lastTarget)
            {
                lastTarget = target;
                Start();
                return;
            }

            // only update lookahead pos if accelerating or changed direction
			float xMoveDelta = (target.position - m_LastTargetPosition).x;

			bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

			if (updateLookAheadTarget)
			{
				// With lookAheadFactor 3 and a move of +0.2 past a 0.1 threshold, the look-ahead
				// becomes (3, 0, 0).
				m_LookAheadPos = lookAheadFactor * Vector3.right*Mathf.Sign(xMoveDelta);
			}
			else
			{
				// Decays by lookAheadReturnSpeed units per second.
				m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime*lookAheadReturnSpeed);
			}

            Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward*m_OffsetZ;
            Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

            transform.position = newPos;

            // Stored every frame, so the x delta measures movement since the previous frame only.
            m_LastTargetPosition = target.position;
        }
    }
}
