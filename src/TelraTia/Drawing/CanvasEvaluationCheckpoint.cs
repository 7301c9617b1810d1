using UnityEngine;

namespace TelraTia.Drawing
{
    /// <summary>
    /// Canvas evaluation checkpoint.
    /// An invisible target on the canvas that records whether it has been hit.
    /// </summary>
    public class CanvasEvaluationCheckpoint
    {
        private const float GIZMO_CHECKPOINT_SIZE = 2f;
        private static readonly Vector3 GIZMO_CHECKPOINT_SCALE = new Vector3(GIZMO_CHECKPOINT_SIZE, GIZMO_CHECKPOINT_SIZE, GIZMO_CHECKPOINT_SIZE);
        
        /// <summary>
        /// The evaluation checkpoint position.
        /// </summary>
        protected Vector2 m_Position;

        /// <summary>
        /// The hit flag.
        /// </summary>
        protected bool m_IsHit;

        /// <summary>
        /// The point identifier [optional]
        /// </summary>
        protected object m_PointID;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasEvaluationCheckpoint"/> class.
        /// </summary>
        public CanvasEvaluationCheckpoint(Vector2 position)
        {
            m_Position = position;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is hit.
        /// </summary>
        public bool IsHit
        {
            get { return m_IsHit; }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Gets the point identifier if one was provided with the hit.
        /// </summary>
        public object PointID
        {
            get { return m_PointID; }
        }

        /// <summary>
        /// Forces IsHit to true and assigns the pointID
        /// </summary>
        public virtual void SetHit(object pointID)
        {
            m_IsHit = true;
            m_PointID = pointID;
        }

        /// <summary>
        /// Forcibly sets IsHit to whatever is provided, and assigns the pointID
        /// </summary>
        public virtual void SetHit(bool isHit, object pointID)
        {
            // Unlike TestHit, this can clear the hit flag; passing false still replaces the point
            // identifier.
            m_IsHit = isHit;
            m_PointID = pointID;
        }

        /// <summary>
        /// If a body of work is hit within a circle of the specified radius centered around the
        /// position of this checkpoint, this method returns true along with setting IsHit to true.
        /// </summary>
        public virtual bool TestHit(Vector2 hitPosition, float squareMagnitudeRadius, object pointID)
        {
            // The radius is compared squared against sqrMagnitude, which avoids a square root; a
            // radius of 3 units must be passed as 9. A distance exactly equal to the radius counts
            // as a hit.
            if ((m_Position - hitPosition).sqrMagnitude <= squareMagnitudeRadius)
            {
                m_IsHit = true;
                m_PointID = pointID;
            }

            // Returns the stored flag, not this test's result, so once hit it stays true until
            // Reset even when later points miss. A later hit overwrites the stored point
            // identifier.
            return m_IsHit;
        }

        /// <summary>
        /// Resets the hit flag. Enabling this checkpoint allows for subsequent checks from this checkpoint.
        /// </summary>
        public virtual void Reset()
        {
            // Leaves m_PointID as it was, so PointID can still return the identifier from before
            // the reset.
            m_IsHit = false;
        }

        /// <summary>
        /// Draws for gizmos.
        /// </summary>
        public virtual void DrawGizmos()
        {
            // The cube sits at z equal to minus its size so the marker is offset from the canvas
            // plane. Must be called from a gizmo drawing callback.
            Gizmos.DrawCube(new Vector3(m_Position.x, m_Position.y, -GIZMO_CHECKPOINT_SIZE), GIZMO_CHECKPOINT_SCALE);
        }
    }
}
