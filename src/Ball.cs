/*
 * Moves a ball along a precomputed list of sample points, spread evenly over a flight duration.
 * Each launch method replaces that list, using TrajectoryManager or a list passed in, and resets
 * the clock. Update samples the list by time since launch. When the clock passes the duration,
 * Update starts a damped bounce, and bounces repeat until the bounce speed is too small and the
 * ball comes to rest as Idle. Catch parents the ball to a holder and Release drops it back into
 * flight. While rigidbody physics is enabled, Update does nothing and the rigidbody moves the ball
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
	private TrailRenderer cachedTrailRenderer;
	private Transform cachedTransform;

	public Transform Shadow;
	
	/// <summary>
	/// Returns the live sample list itself, so changes made by a caller affect this ball's flight.
	/// </summary>
	public List<Vector3> Trajectory 
	{ 
		get 
		{ 
			return positions;
		} 
	}
	public float Duration 
	{ 
		get 
		{ 
			return duration;
		} 
	}
	public bool HasTouchedGround 
	{ 
		get 
		{ 
			return hasTouchedGround;
		} 
	}
	public BallStatus Status 
	{ 
		get 
		{ 
			return status;
		} 
	}
	/// <summary>
	/// Claimed still counts as moving in IsMoving, so a claimed ball keeps flying until it is
	/// caught.
	/// </summary>
	public void Claim()
	{
		status = BallStatus.Claimed;
	}
	public void UnClaim()
	{
		status = BallStatus.InAir;
	}
	public FootballPlayer Owner 
	{ 
		get 
		{ 
			return owner;
		} 
	}
	
	private List<Vector3> positions;
	private float duration;
	/// <summary>
	/// Seconds since launch. A value of time over duration maps to a list index through
	/// time/duration*(Count-1); with 11 points over 2 s, 0.5 s gives index 2.5, halfway between
	/// points 2 and 3.
	/// </summary>
	private float currentTime = 1.0f;
	private float launchTime;
	
	private Vector3 currentPosition = Vector3.zero;
	private Vector3 rotationAxis = Vector3.up;
	private float rotationSpeed;
	private float currentRotationAngle;
	/// <summary>
	/// These thresholds are compared against the squared horizontal speed and the vertical speed
	/// after a bounce has halved them.
	/// </summary>
	private const float VerySmallBallBounce2DVelSquared = 0.010000001f;
	private const float VerySmallBallBounceZVel = 0.4f;
	private const float SlowEnough2DVelForRareFunnyBounceSquared = 14 * 14;
	private const float SlowEnough2DVelForFrequentFunnyBounceSquared = 5 * 5;

	public Vector3 ScaleCarried = Vector3.one;
	public Vector3 ScaleInAirMedium = Vector3.one;
	public Vector3 ScaleInAirLarge = Vector3.one;

	private Vector3 scaleInAir = Vector3.one;

	enum RotationState { Idle, MatchingDirection, AroundAxis }
	/// <summary>
	/// Seconds left during which DisallowCollisionDueToTip reports true; Update counts it down to
	/// zero.
	/// </summary>
	private float fCollisionDisallowedTime = 0f;

	
	private Rigidbody cachedRigidbody;
	private bool unityPhysicsEnabled;
	
	private bool hasTouchedGround;
	private BallStatus status;
	private FootballPlayer owner;
	private RotationState rotationState;
	
	
	private void Awake() 
	{
		cachedRigidbody = rigidbody;
		cachedTransform = transform;
		cachedTrailRenderer = GetComponentInChildren<TrailRenderer>();
		
		status = BallStatus.Idle;
		rotationState = RotationState.Idle;
		owner = null;
		fCollisionDisallowedTime = 0f;
		scaleInAir = ScaleInAirMedium;

		// Turns off rigidbody simulation, so the ball starts on the trajectory path and not under
		// physics.
		cachedRigidbody.maxAngularVelocity = 10.0f;

		EnableBallPhysics(false);
		
		if (Shadow != null)
		{
			Shadow.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The new scale is applied at once only while the ball is InAir; otherwise it is stored for
	/// the next launch or InitPosition.
	/// </summary>
	public void SetScaleInAir(Vector3 newScale)
	{
		scaleInAir = newScale;
		
		if (status == BallStatus.InAir)
		{
			cachedTransform.localScale = newScale;
		}
	}
	
	/// <summary>
	/// Uses the caller's list as is; the list needs at least two points, because sampling reads
	/// both ends of a segment.
	/// </summary>
	public void Launch(List<Vector3> trajectory, float flightDuration, float initialTimeOffset = 0.0f)
	{
		positions = trajectory;
		duration = flightDuration;
		currentTime = initialTimeOffset;
		launchTime = Time.time;
		currentPosition = GetPositionForTime(initialTimeOffset);
		cachedTransform.parent = null;
		cachedTransform.position = currentPosition;
		cachedTransform.localScale = scaleInAir;
		status = BallStatus.InAir;
		
		rotationState = RotationState.MatchingDirection;
		owner = null;

		if (Shadow != null)
		{
			Shadow.gameObject.SetActive(true);
		}
	}
	
	public float GetRemainingTimeToLanding()
	{
		return duration - currentTime;
	}
	
	/// <summary>
	/// Resets the ball to an Idle rest state at pos, so Update stops moving it.
	/// </summary>
	public void InitPosition(Vector3 pos)
	{
		cachedTransform.parent = null;
		cachedTransform.position = pos;
		cachedTransform.localScale = scaleInAir;
		currentPosition = pos;
		status = BallStatus.Idle;
		owner = null;
		rotationAxis = Vector3.up;
		rotationSpeed = 0.0f;
		rotationState = RotationState.Idle;
		hasTouchedGround = false;
		fCollisionDisallowedTime = 0f;

		if (Shadow != null)
		{
			Shadow.gameObject.SetActive(true);
		}
	}
	
	public void Launch(Vector3 start, Vector3 end, float time, float initialTimeOffset = 0.0f)
	{
		positions = new List<Vector3>();
		TrajectoryManager.CalculateGravityTrajectoryForTime(positions, out duration, start, end, time);
		status = BallStatus.InAir;
		rotationState = RotationState.MatchingDirection;
		launchTime = Time.time;
		currentTime = initialTimeOffset;
		currentPosition = GetPositionForTime(initialTimeOffset);
		owner = null;

		cachedTransform.parent = null;
		cachedTransform.position = currentPosition;
		cachedTransform.localScale = scaleInAir;

		// An offset past the whole flight puts the ball at rest on the last point. Status then
		// stays Idle even though the rotation fields below are set.
		if (currentTime > duration)
		{
			InitPosition(positions[positions.Count-1]);
		}

		rotationState = RotationState.MatchingDirection;
		rotationSpeed = -1000;
	}
	
	public void LaunchBounce(Vector3 start, Vector3 velocity, float initialTimeOffset = 0.0f)
	{
		// Each bounce halves the horizontal speed and turns the vertical speed upward at half its
		// size, so bounces shrink until the rest check below stops them.
		velocity.x *= 0.5f;
		velocity.y = Mathf.Abs(velocity.y) * 0.5f;
		velocity.z *= 0.5f;
		float funny = Random.Range(0.0f, 1.0f);

		// Taken before the zeroing below, so the random bounce test uses the halved speed.
		float sqr2DSpeed = velocity.x*velocity.x + velocity.z*velocity.z;

		if( sqr2DSpeed < VerySmallBallBounce2DVelSquared )
		{
			velocity.x = 0f;
			velocity.z = 0f;
		}

		if ( velocity.y < VerySmallBallBounceZVel )
		{
			velocity.y = 0f;
		}

		// Horizontal squared speed from 25 up to 196 gives a 10% chance of a random direction, and
		// below 25 a 50% chance. For example, (4,-6,2) halves to (2,3,1), squared speed 5, so the
		// 50% case applies.
		if( ( sqr2DSpeed < SlowEnough2DVelForRareFunnyBounceSquared && sqr2DSpeed >= SlowEnough2DVelForFrequentFunnyBounceSquared && funny < 0.1f ) ||
			( sqr2DSpeed < SlowEnough2DVelForFrequentFunnyBounceSquared && funny < 0.5f ) )
		{
			// The angle lies in [0, π), moved to [π, 2π) when z was negative, so the new direction
			// keeps the sign of z. Speed is cut to 75%.
			float fAngle = Random.Range( 0f, 1f ) * Mathf.PI;
			if( velocity.z < 0f )
			{
				fAngle += Mathf.PI;
			}
			float fNewPlanarMagnitude = Mathf.Sqrt( sqr2DSpeed );
			velocity.x = fNewPlanarMagnitude * Mathf.Cos( fAngle ) * 0.75f;
			velocity.z = fNewPlanarMagnitude * Mathf.Sin( fAngle ) * 0.75f;
		}

		// A bounce this slow ends the motion: the ball comes to rest where it landed.
		if (velocity.sqrMagnitude < 0.1f)
		{
			InitPosition(start);
			return;
		}

		LaunchWithVelocity(start, velocity, initialTimeOffset);
		rotationState = RotationState.AroundAxis;
		// The spin axis is horizontal and at right angles to the travel, so the ball appears to
		// roll forward.
		rotationAxis = Vector3.Cross(velocity, Vector3.up).normalized;
		rotationSpeed = -1000;
	}
	
	public void LaunchWithVelocity(Vector3 start, Vector3 velocity, float initialTimeOffset = 0.0f)
	{
		positions = new List<Vector3>();
		TrajectoryManager.CalculateGravityTrajectoryForVelocity(positions, out duration, start, velocity);
		
		status = BallStatus.InAir;
		launchTime = Time.time;
		currentTime = initialTimeOffset;
		currentPosition = GetPositionForTime(initialTimeOffset);
		owner = null;
		cachedTransform.parent = null;
		cachedTransform.position = currentPosition;
		cachedTransform.localScale = scaleInAir;

		if (currentTime > duration)
		{
			InitPosition(positions[positions.Count-1]);
		}
		
		rotationState = RotationState.MatchingDirection;
		rotationSpeed = -1000;
	}
	
	/// <summary>
	/// Hands motion to the rigidbody. Update returns early from now on, so the trajectory fields
	/// stop changing.
	/// </summary>
	public void LaunchWithPhysics(Vector3 speed, Vector3 angularSpeed)
	{
		EnableBallPhysics(true);
		cachedRigidbody.velocity = speed;
		cachedRigidbody.angularVelocity = angularSpeed;
	}
	
	public void SetRotation(float angularSpeed)
	{
		rotationSpeed = angularSpeed;
	}
	
	public Vector3 CurrentPosition()
	{
		return cachedTransform.position;;
	}
	
	/// <summary>
	/// Estimated as one segment's displacement times the point count over the duration; zero when
	/// the ball is not moving.
	/// </summary>
	public Vector3 CurrentVelocity()
	{
		Vector3 velocity = Vector3.zero;
		
		if (IsMoving())
		{
			float index = (currentTime/duration)*(positions.Count-1);
			int intIndex = Mathf.FloorToInt(index);
			
			velocity = (positions[intIndex+1]-positions[intIndex]) * (positions.Count) / duration;
		}
		
		return velocity;
	}

	public float CurrentTime()
	{
		return currentTime;
	}
	

	/// <summary>
	/// Times at or past the duration clamp to the last sample.
	/// </summary>
	private Vector3 GetPositionForTime(float time)
	{
		if( time < duration )
		{
			float index = (time/duration)*(positions.Count-1);

			int intIndex = Mathf.FloorToInt(index);
			float biasZeroToOne = index - intIndex;
			
			return Vector3.Lerp( positions[intIndex], positions[intIndex+1], biasZeroToOne);
		}
		else
		{
			return positions[positions.Count-1];
		}
	}

	/// <summary>
	/// Finds the sample nearest in the ground plane and returns its time; on ties the earlier
	/// sample wins because the comparison is strict. With 11 points over 2 s, index 4 gives 0.8 s.
	/// </summary>
	public float GetTimeForPositionXZ( Vector3 pos )
	{
		int nearestPositionIndex = 0;
		float nearest = float.MaxValue;

		for( int index = 0; index < positions.Count; ++index )
		{
			Vector2 posDiff = new Vector2(pos.x - positions[index].x, pos.z - positions[index].z );
			float posDiffSqrDist = posDiff.sqrMagnitude;

			if( posDiffSqrDist < nearest )
			{
				nearest = posDiffSqrDist;
				nearestPositionIndex = index;
			}
		}
		return duration * ((float)nearestPositionIndex / (float)(positions.Count-1));
	}
	
	private void Update()
	{
		Vector3 velocity = Vector3.zero;
		if (unityPhysicsEnabled)
		{
			return;
		}

		if (IsMoving())
		{
			// Sampling needs two points, or the index read below would go out of range.
			if (positions == null || positions.Count <= 1)
			{
				Debug.LogError("Ball.Update: BallStatus is InAir but trajectory is not initialized!!");

				return;
			}
			
			float index = (currentTime/duration)*(positions.Count-1);
			
			int intIndex = Mathf.FloorToInt(index);
			float biasZeroToOne = index - intIndex;
			
			currentPosition = Vector3.Lerp(positions[intIndex], positions[intIndex+1], biasZeroToOne);
			velocity = (positions[intIndex+1]-positions[intIndex]) * (positions.Count) / duration;
			
			
			// The angle uses the time before this frame's clock update, so spin lags one frame
			// behind position. AngleAxis takes degrees, so a speed of -1000 at 0.5 s gives -500°.
			currentRotationAngle = rotationSpeed*currentTime;
			currentTime = Time.time - launchTime;
			
			cachedTransform.position = currentPosition;
			if( rotationState == RotationState.MatchingDirection )
			{
				// Points the ball along its path, then spins it about that same direction.
				cachedTransform.rotation = Quaternion.AngleAxis(currentRotationAngle, velocity) * Quaternion.LookRotation(velocity);
			}
			else
			{
				cachedTransform.rotation = Quaternion.AngleAxis(currentRotationAngle, rotationAxis);
			}
			
			if( currentTime >= duration )
			{
				// landed

				hasTouchedGround = true;

				// Now bounce!
				LaunchBounce(positions[positions.Count-1], velocity, currentTime-duration);
			}
		}

		// Counted down only when physics is off, because the early return above skips this code
		// otherwise.
		if( fCollisionDisallowedTime > 0f )
		{
			fCollisionDisallowedTime -= Time.deltaTime;
			if( fCollisionDisallowedTime < 0f )
			{
				fCollisionDisallowedTime = 0f;
			}
		}
	}

	private void LateUpdate()
	{
		UpdateShadow();
	}
	
	private void UpdateShadow()
	{
		if (Shadow != null)
		{
			Vector3 pos = cachedTransform.position;
			// Keeps the shadow just above the field height under the ball. It runs in LateUpdate
			// so it follows this frame's final position.
			pos.y = 0.1f + FieldingManager.GetFieldY(pos);
			Shadow.position = pos;
		}
	}

	public void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Gizmos.color = Color.green;

			if (positions != null && positions.Count > 1)
			{
				for (int index = 0; index < positions.Count-1; ++index)
				{
					Gizmos.DrawSphere(positions[index], 0.2f);

					Gizmos.DrawLine(positions[index], positions[index + 1]);
				}

				Gizmos.DrawSphere(positions[positions.Count - 1], 0.2f);
			}
		}
	}
	
	public void EnableTrail(bool enabled)
	{
		enabled = false;

		if (cachedTrailRenderer != null)
		{
			cachedTrailRenderer.enabled = enabled;
		}
	}
	
	public float GetMaxElevation()
	{
		float maxElevation = 0f;
		
		// Starts from zero, so a path lying wholly below zero height reports 0.
		for (int index = 0; index < positions.Count; ++index)
		{
			if (maxElevation < positions[index].y)
			{
				maxElevation = positions[index].y;
			}
		}
		
		return maxElevation;
	}
	
	public Vector3 CurrentLandingPoint(float groundLevel)
	{
		// If the ball is in the air, this is easy: just find where it hits our end 
		Vector3 endOfTrajectory = positions[ positions.Count - 1 ];
		// If the path ends above ground, the landing point is extrapolated from the velocity of
		// the last segment.
		if( endOfTrajectory.y > groundLevel )
		{
			Vector3 endingVelocity = ( positions[ positions.Count - 1 ] - positions[ positions.Count - 2 ] ) * (positions.Count) / duration;
			return TrajectoryManager.CalculateLandingPoint(positions[positions.Count-1], endingVelocity, groundLevel);
		}

		// If the ball has already been hit into the ground,
		// we need to trace the quadratic away from the last position of the graph to the current time

		for( int i = positions.Count - 1; i > 0; --i )
		{
			Vector3 pos1 = positions[i];
			if( pos1.y <= groundLevel )
			{
				Vector3 pos2 = positions[i-1];
				if( pos2.y >= groundLevel )
				{
					// We've found the two positions on the quadratic we need to interpolate between
					float lerpVal = Mathf.InverseLerp( pos1.y, positions[i-1].y, groundLevel );
					return Vector3.Lerp( positions[i], positions[i-1], lerpVal );
				}
			}
		}

		// Well this should never happen...
		Vector3 endingVel = ( positions[ positions.Count - 1 ] - positions[ positions.Count - 2 ] ) * (positions.Count) / duration;
		return TrajectoryManager.CalculateLandingPoint(positions[positions.Count-1], endingVel, groundLevel);
	}
	
	private static float CalculateGravityYOffset(float time)
	{
		// Free-fall drop for a given time; with gravity of -9.81, one second gives about -4.9.
		return 0.5f * Physics.gravity.y * time * time;
	}
	
	public Vector3 GetPosAfterTime(float time)
	{
		Vector3 pos = currentPosition;
		
		if (IsMoving())
		{
			// We assume that is not possible to predict a ball that is traveling outside the prediction trajectory
			if (currentTime+time < duration)
			{
				float index = ((currentTime+time)/duration)*(positions.Count-1);
				
				int intIndex = Mathf.FloorToInt(index);
				float biasZeroToOne = index - intIndex;
				
				pos = Vector3.Lerp(positions[intIndex], positions[intIndex+1], biasZeroToOne);
			}
			else
			{
				// Past the sampled path, the position is extrapolated from the last point at the
				// final segment velocity, plus the gravity drop.
				time = currentTime + time - duration;
				Vector3 endingVelocity = (positions[positions.Count-1]-positions[positions.Count-2]) * (positions.Count) / duration;;
				pos = positions[positions.Count-1] + endingVelocity*time;
				pos.y += CalculateGravityYOffset(time);

			}
		}
		else
		{
			// CurrentVelocity is zero when the ball is not moving, so this branch gives the
			// current position lowered by the gravity term only.
			pos = CurrentPosition() + CurrentVelocity() * time;
			pos.y += CalculateGravityYOffset(time);
		}
		
		return pos;
	}
	
	/// <summary>
	/// Carried is not a moving state, so Update leaves the ball at its holder's origin until
	/// Release.
	/// </summary>
	public void Catch(Transform parent, FootballPlayer playerWhoCaughtBall)
	{
		cachedTransform.parent = parent;
		cachedTransform.localPosition = Vector3.zero;
		cachedTransform.localScale = ScaleCarried;
		owner = playerWhoCaughtBall;
		status = BallStatus.Carried;
		
		if (Shadow != null)
		{
			Shadow.gameObject.SetActive(false);
		}
	}

	public void SetOwner( FootballPlayer playerWhosGonnaCatchMe )
	{
		owner = playerWhosGonnaCatchMe;
	}

	public void Release()
	{
		// Acts only on a carried ball. Without physics it relaunches from its held position with
		// zero starting velocity.
		if (status == BallStatus.Carried)
		{
			cachedTransform.parent = null;
			owner = null;
			currentPosition = cachedTransform.position;
			if (!unityPhysicsEnabled)
			{
				LaunchWithVelocity(currentPosition, Vector3.zero);
			}
		}
	}

	public void EnableBallPhysics(bool enable)
	{
		
		if (cachedRigidbody != null)
		{
			// The flag changes only when a rigidbody exists, so without one Update keeps following
			// the trajectory.
			cachedRigidbody.isKinematic = !enable;
			unityPhysicsEnabled = enable;
		}
	}
	
	private bool IsMoving()
	{
		return (status == BallStatus.InAir || status == BallStatus.Claimed);
	}

	public bool HasBeenCaught()
	{
		return (status == BallStatus.Carried);
	}


	public void SetCollisionDisallowedTime (float fTime)
	{
		fCollisionDisallowedTime = fTime;
	}

	public bool DisallowCollisionDueToTip ()
	{
		return (fCollisionDisallowedTime > 0f);
	}

	/// <summary>
	/// Replaces the flight at once with a new path from where the ball is now.
	/// </summary>
	public void PassTippedOrBatterDown (Vector3 v3NewVelocity)
	{
		LaunchWithVelocity (CurrentPosition(), v3NewVelocity, 0f);
	}
}
