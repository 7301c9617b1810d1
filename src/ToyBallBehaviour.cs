/*
 * Drives a throwable ball toy. Start gives the ball an enlarged sphere collider, places it on a
 * random point around its own transform and pushes it toward the world origin; once it is inside
 * the entry safe zone, boundaries and shadow are switched on and touches are accepted. A drag
 * holds the ball still with gravity off while recent touch positions and move distances are kept
 * in three-slot buffers, and the release throws it with a speed derived from those distances.
 * Ground contacts slow the ball to rest, and leaving the boundaries flags it for recreation and
 * notifies observers.
 */
using UnityEngine;

public sealed class ToyBallBehaviour : BoundedToyBehaviour
{
	public enum eTouchStates
	{
		TOUCH_BEGAN,
		TOUCH_MOVED,
		TOUCH_ENDED
	}

	private const string GROUND_TAG = "Ground";

	/// <summary>
	/// Size of both touch buffers; UpdateDistancesTravelled and OnTouchMoved write index 2
	/// directly, which matches this value of 3.
	/// </summary>
	private const int MAX_DISTANCES_TO_KEEP = 3;

	private const float FORCE_MODIFIER = 5f;

	private const float INITIAL_ENTRY_SPEED = 1500f;

	/// <summary>
	/// Compared with the whole velocity magnitude, both for bounce sounds and for deciding when
	/// ground contact starts slowing the ball.
	/// </summary>
	private const float MIN_BOUNCE_Y_VELOCITY = 500f;

	private const float SPEED_DECAY_VALUE = 100f;

	private const float TIME_BETWEEN_BOUNCE_SFX = 0.1f;

	public PhysicMaterial m_PhysicsMaterial = null;

	public Collider m_EntrySafeZone = null;

	public Transform m_TrayOpenedLeftBoundaryPosition = null;

	public Transform m_TrayClosedLeftBoundaryPosition = null;

	[SerializeField]
	private float m_ForceModifier = FORCE_MODIFIER;

	[SerializeField]
	private float m_InitialEntrySpeed = INITIAL_ENTRY_SPEED;

	[SerializeField]
	private float m_MinBounceYVelocity = MIN_BOUNCE_Y_VELOCITY;

	private int m_LatestPositionsTouchedIndex = 0;

	private Vector2 m_LastTouchedPosition = default(Vector2);

	private Rigidbody m_RigidBody = null;

	private bool m_IsBallEntryCompleted = false;

	private bool m_HasAdjustedPhysicsForPlay = false;

	private bool m_IsDecreasingSpeed = false;

	private float m_CurrentXVelocity = 0f;

	private float m_CurrentYVelocity = 0f;

	private bool m_CanUpdateBallSpeed = false;

	private float m_LastBounceSFXPlayTime = 0f;

	private bool m_IsBallInPlay = false;

	private string m_RandomBounceSFX = string.Empty;

	/// <summary>
	/// Up to three recent move positions, oldest in slot 0; the throw direction runs from that slot
	/// to the release point.
	/// </summary>
	private Vector2[] m_LatestPositionsTouched = new Vector2[MAX_DISTANCES_TO_KEEP];

	private float[] m_PreviousDistancesTravelled = new float[MAX_DISTANCES_TO_KEEP];

	/// <summary>
	/// Pre-incremented before each write, so -1 makes the first write land in slot 0.
	/// </summary>
	private int m_CurrentDistanceStoredIndex = -1;

	public bool ShouldRecreateBall { get; private set; }

	protected override void Start()
	{
		// The added collider's radius grows by a tenth (0.5 becomes 0.55), and the collider uses
		// the serialized physics material.
		SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
		if (sphereCollider != null)
		{
			sphereCollider.radius *= 1.1f;
			sphereCollider.material = m_PhysicsMaterial;
		}
		ShouldRecreateBall = false;
		base.Start();
		ResetDistancesTravelled();
		// The entry push needs the Rigidbody, which this call fetches through EnableRigidBody.
		RandomlyPositionBallAndApplyForce();
		HideShadow();
		m_ShouldUpdateShadowPosition = true;
		RegisterEvents();
	}

	private void FixedUpdate()
	{
		if (!PauseManager.Instance.IsPaused)
		{
			CheckIfBallWithinEntrySafeZone();
			CheckBallVisiblePosition();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// The bounce sound depends on speed at impact, while speed handling runs on every contact.
		if (m_RigidBody != null && m_RigidBody.velocity.magnitude >= m_MinBounceYVelocity)
		{
			PlayRandomBounceSFX();
		}
		UpdateBallSpeed(collision);
	}

	private void OnCollisionStay(Collision collision)
	{
		UpdateBallSpeed(collision);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		UnregisterEvents();
		m_RigidBody = null;
		m_PhysicsMaterial = null;
		m_EntrySafeZone = null;
		m_TrayOpenedLeftBoundaryPosition = null;
		m_TrayClosedLeftBoundaryPosition = null;
	}

	protected override void StopAudio()
	{
		base.StopAudio();
		StopRandomBounceSFX();
	}

	private void RegisterEvents()
	{
		if (PersistantObjetManager.Instance.GameTrayUI != null)
		{
			PersistantObjetManager.Instance.GameTrayUI.m_OnTrayOpenEvent += OnTrayOpen;
			PersistantObjetManager.Instance.GameTrayUI.m_OnTrayCloseEvent += OnTrayClose;
		}
	}

	private void UnregisterEvents()
	{
		// IsInstanceNull is checked before Instance is used during teardown.
		if (!PersistantObjetManager.IsInstanceNull && PersistantObjetManager.Instance.GameTrayUI != null)
		{
			PersistantObjetManager.Instance.GameTrayUI.m_OnTrayOpenEvent -= OnTrayOpen;
			PersistantObjetManager.Instance.GameTrayUI.m_OnTrayCloseEvent -= OnTrayClose;
		}
	}

	private void OnTrayOpen()
	{
		// Both tray handlers move the left boundary object to the matching marker and rebuild the
		// boundaries; they do nothing when either reference is unset.
		if (m_LeftBoundaryObject != null && m_TrayOpenedLeftBoundaryPosition != null)
		{
			m_LeftBoundaryObject.transform.position = m_TrayOpenedLeftBoundaryPosition.position;
			InitBoundaries();
		}
	}

	private void OnTrayClose()
	{
		if (m_LeftBoundaryObject != null && m_TrayClosedLeftBoundaryPosition != null)
		{
			m_LeftBoundaryObject.transform.position = m_TrayClosedLeftBoundaryPosition.position;
			InitBoundaries();
		}
	}

	private void EnableRigidBody()
	{
		if (m_RigidBody == null)
		{
			// The Rigidbody is fetched on first use and cached for later calls.
			m_RigidBody = gameObject.GetComponent<Rigidbody>();
		}
		m_RigidBody.WakeUp();
		m_RigidBody.useGravity = true;
	}

	private void DisableRigidBody()
	{
		if (m_RigidBody != null)
		{
			m_RigidBody.Sleep();
			m_RigidBody.useGravity = false;
		}
	}

	private void UpdateDistancesTravelled(Vector2 touchPosition)
	{
		float distance = Vector2.Distance(m_LastTouchedPosition, touchPosition);
		// Ring buffer of three: moves of 10, 20, 30 and 40 pixels leave [40, 20, 30], which sums
		// to 90.
		if (++m_CurrentDistanceStoredIndex > 2)
		{
			m_CurrentDistanceStoredIndex = 0;
		}
		m_PreviousDistancesTravelled[m_CurrentDistanceStoredIndex] = distance;
	}

	/// <summary>
	/// Sums all three slots, so slots not yet written since ResetDistancesTravelled count as zero.
	/// </summary>
	private float GetDistanceTravelledSoFar()
	{
		float distanceTravelled = 0f;
		for (int i = 0; i < m_PreviousDistancesTravelled.Length; i++)
		{
			distanceTravelled += m_PreviousDistancesTravelled[i];
		}
		return distanceTravelled;
	}

	private void ResetDistancesTravelled()
	{
		for (int i = 0; i < m_PreviousDistancesTravelled.Length; i++)
		{
			m_PreviousDistancesTravelled[i] = 0f;
		}
		m_CurrentDistanceStoredIndex = -1;
	}

	private void ResetLatestTouchPosition()
	{
		m_LatestPositionsTouchedIndex = 0;
		// A release with no move in between throws from where the touch began.
		m_LatestPositionsTouched[0] = m_LastTouchedPosition;
	}

	private void RandomlyPositionBallAndApplyForce()
	{
		// The point lies half the screen width from the ball's transform at a random angle, in
		// that transform's local units, and keeps the current z.
		Vector3 randomPointOnCircle = GetRandomPointOnCircle(Screen.width * 0.5f);
		gameObject.transform.position = new Vector3(randomPointOnCircle.x, randomPointOnCircle.y, gameObject.transform.position.z);
		EnableRigidBody();
		// A zero start point makes the force point from the ball toward the world origin; with the
		// defaults its size is 1500 * 5 = 7500.
		ApplyForceToBall(Vector2.zero, new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), m_InitialEntrySpeed);
		m_CanUpdateBallSpeed = true;
	}

	private Vector3 GetRandomPointOnCircle(float radius)
	{
		float angle = Random.Range(0f, 360f);
		Vector3 position = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
		return transform.TransformPoint(position * radius);
	}

	private void CheckIfBallWithinEntrySafeZone()
	{
		// Entry completes once, on the first fixed step the ball's position is inside the safe
		// zone's bounds; touches and out-of-bounds checks depend on it.
		if (!m_IsBallEntryCompleted && m_EntrySafeZone != null && m_EntrySafeZone.bounds.Contains(gameObject.transform.position))
		{
			m_IsBallEntryCompleted = true;
			m_IsBallInPlay = true;
			EnableBoundaries();
			ShowShadow();
		}
	}

	private void AdjustBallPhysicsForPlay()
	{
		// Runs once per ball: the force scale of 5 becomes 2.5, mass doubles, and a collider
		// material gets doubled dynamic friction and a bounciness of 0.7.
		if (!m_HasAdjustedPhysicsForPlay)
		{
			m_ForceModifier *= 0.5f;
			if (m_RigidBody != null)
			{
				m_RigidBody.mass *= 2f;
			}
			if (GetComponent<Collider>().material != null)
			{
				GetComponent<Collider>().material.dynamicFriction *= 2f;
				GetComponent<Collider>().material.bounciness = 0.7f;
			}
			m_HasAdjustedPhysicsForPlay = true;
		}
	}

	private void UpdateBallSpeed(Collision collision)
	{
		// Only Ground-tagged contacts after a launch or throw slow the ball; m_CanUpdateBallSpeed
		// is cleared when the ball stops or is picked up.
		if (m_RigidBody != null && m_CanUpdateBallSpeed && collision.gameObject.tag == GROUND_TAG)
		{
			if (m_IsDecreasingSpeed)
			{
				// Each contact step cuts both speeds by deltaTime * 100 (300 drops to 298 at a
				// 0.02 step), then reapplies the sign of the current velocity.
				m_CurrentXVelocity = Mathf.Max(m_CurrentXVelocity - Time.deltaTime * SPEED_DECAY_VALUE, 0f);
				m_CurrentYVelocity = Mathf.Max(m_CurrentYVelocity - Time.deltaTime * SPEED_DECAY_VALUE, 0f);
				m_RigidBody.velocity = new Vector3(m_RigidBody.velocity.x >= 0f ? m_CurrentXVelocity : -m_CurrentXVelocity, m_RigidBody.velocity.y >= 0f ? m_CurrentYVelocity : -m_CurrentYVelocity, m_RigidBody.velocity.z);
				if (m_CurrentXVelocity <= 0f && m_CurrentYVelocity <= 0f)
				{
					// At rest the ball stops speed updates, leaves play so it is not recreated,
					// and sleeps.
					m_RigidBody.velocity = new Vector3(0f, 0f, m_RigidBody.velocity.z);
					ResetBallUpdates();
					m_RigidBody.Sleep();
				}
			}
			else if (m_RigidBody.velocity.magnitude <= m_MinBounceYVelocity)
			{
				// Slowing starts once speed is at or below the threshold; the absolute components
				// captured here are what decays from then on.
				m_IsDecreasingSpeed = true;
				m_CurrentXVelocity = Mathf.Abs(m_RigidBody.velocity.x);
				m_CurrentYVelocity = Mathf.Abs(m_RigidBody.velocity.y);
			}
		}
	}

	private void ApplyForceToBall(Vector2 startPosition, Vector2 endPosition, float speed)
	{
		// The force points from endPosition toward startPosition; equal points give a zero
		// direction and no force.
		Vector2 direction = (startPosition - endPosition).normalized;
		m_RigidBody.AddForce(direction * speed * m_ForceModifier);
	}

	private void ResetBallUpdates()
	{
		m_LastBounceSFXPlayTime = 0f;
		m_IsDecreasingSpeed = false;
		m_CanUpdateBallSpeed = false;
		m_IsBallInPlay = false;
	}

	private void CheckBallVisiblePosition()
	{
		if (m_IsBallInPlay && m_IsBallEntryCompleted && IsOutsideBoundaries())
		{
			// While the ball stays outside the boundaries, this flags it and notifies observers
			// again on every fixed step.
			ShouldRecreateBall = true;
			NotifyObservers(null);
		}
	}

	private void PlayRandomBounceSFX()
	{
		// The timestamp updates even when no sound plays, so bounces under 0.1 s apart stay
		// silent: at 1.00, 1.05 and 1.12 only the first one plays.
		bool canPlay = m_LastBounceSFXPlayTime <= 0f || (m_LastBounceSFXPlayTime > 0f && Time.time - m_LastBounceSFXPlayTime > TIME_BETWEEN_BOUNCE_SFX);
		m_LastBounceSFXPlayTime = Time.time;
		if (canPlay)
		{
			// The returned identifier is kept so StopRandomBounceSFX can stop the latest sound.
			m_RandomBounceSFX = AudioManager.Instance.PlayRandomSFX("Toys/PP_SFX_Toys_BallBounce_Random_", 1, 5);
		}
	}

	private void StopRandomBounceSFX()
	{
		AudioManager.Instance.StopSFX(m_RandomBounceSFX);
	}

	public override bool OnTouchBegan(TouchEvent evt)
	{
		// Touches are refused until the entry completes.
		bool accepted = base.OnTouchBegan(evt) && m_IsBallEntryCompleted;
		if (accepted)
		{
			// Must be set before ResetLatestTouchPosition, which copies it into slot 0.
			m_LastTouchedPosition = evt.position;
			ResetBallUpdates();
			// The held ball sleeps with gravity off until OnTouchEnded enables the Rigidbody
			// again.
			DisableRigidBody();
			ResetDistancesTravelled();
			ResetLatestTouchPosition();
			UpdatePlayCondition();
			AdjustBallPhysicsForPlay();
		}
		return accepted;
	}

	public override void OnTouchMoved(TouchEvent evt)
	{
		base.OnTouchMoved(evt);
		UpdateDistancesTravelled(evt.position);
		m_LastTouchedPosition = evt.position;
		// The first three moves fill the buffer, the first one overwriting the began position in
		// slot 0; later moves shift it left, so moves p1 to p4 leave [p2, p3, p4].
		if (m_LatestPositionsTouchedIndex < MAX_DISTANCES_TO_KEEP)
		{
			m_LatestPositionsTouched[m_LatestPositionsTouchedIndex] = evt.position;
			m_LatestPositionsTouchedIndex++;
			return;
		}
		for (int i = 0; i < MAX_DISTANCES_TO_KEEP - 1; i++)
		{
			m_LatestPositionsTouched[i] = m_LatestPositionsTouched[i + 1];
		}
		m_LatestPositionsTouched[2] = evt.position;
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		base.OnTouchEnded(evt);
		// Speed is the last three move distances plus the final step, divided by this frame's
		// deltaTime: 100 pixels over 0.02 s gives 5000, which is then scaled by m_ForceModifier
		// (2.5 after the first pick-up).
		float distance = GetDistanceTravelledSoFar() + Vector2.Distance(m_LastTouchedPosition, evt.position);
		float speed = distance / Time.deltaTime;
		EnableRigidBody();
		m_IsBallInPlay = true;
		ApplyForceToBall(evt.position, m_LatestPositionsTouched[0], speed);
		m_CanUpdateBallSpeed = true;
	}
}
