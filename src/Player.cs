using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour {
    /// <summary>
    /// One sample of a path. time is on the same clock as currentMovement.time, which InitPosition
    /// resets to 0 and UpdateRunning advances by the frame time.
    /// </summary>
    [Serializable]
    public class PlayerMovementInfo {
        public Vector3 pos;
        public Vector3 dir;
        public float speed;
        public float time; // this is time in the future when this point should be reached
        public PlayerMovementInfo() {
            dir = Vector3.forward;
        }
        public PlayerMovementInfo(Vector3 pos, Vector3 dir, float speed, float time) {
            this.pos = pos;
            this.dir = dir;
            this.speed = speed;
            this.time = time;
        }
        public PlayerMovementInfo(PlayerMovementInfo movement) {
            pos = movement.pos;
            dir = movement.dir;
            speed = movement.speed;
            time = movement.time;
        }
        public void Set(Vector3 pos, Vector3 dir, float speed, float time) {
            this.pos = pos;
            this.dir = dir;
            this.speed = speed;
            this.time = time;
        }
        public void Set (PlayerMovementInfo movement) {
            pos = movement.pos;
            dir = movement.dir;
            speed = movement.speed;
            time = movement.time;
        }
        /// <summary>
        /// move1 may be this object itself. Each field reads its inputs before it is overwritten.
        /// </summary>
        public void Lerp (PlayerMovementInfo move1, PlayerMovementInfo move2, float t) {
            pos = Vector3.Lerp (move1.pos, move2.pos, t);
            dir = Vector3.Lerp (move1.dir, move2.dir, t);
            speed = Mathf.Lerp (move1.speed, move2.speed, t);
            time = Mathf.Lerp (move1.time, move2.time, t);
        }
    }
    private enum BackShuffleState {
        BackLeft,
        Back,
        BackRight,
        Other,
    }
    public enum FacingState {
        FaceRunDirection,
        FaceBall,
        FaceConstantDirection,
    }
    /// <summary>
    /// 4π rad/s is two full turns per second, the cap for facing transitions.
    /// </summary>
    public const float ANGULAR_SPEED_MAX = 4 * Mathf.PI;
    public const float TURN_RADIUS = 2.0f;
    /// <summary>
    /// A linear speed, not an angular one. Sharp turns above it brake down to it first.
    /// </summary>
    public const float TURN_SPEED = 25.0f;
    // this is a const deceleration
    public const float FRICTION = 30f;
    public const float LIGHT_FRICTION = 6f;
    public const float STOPPING_DISTANCE = 5f;
    public const float PLAYER_RADIUS = 1f;
    private const int DECELERATION_TRAJECTORY_POINTS = 10;
    private const int STRAIGHT_TRAJECTORY_POINTS = 5;
    private const int TURN_TRAJECTORY_POINTS = 5;

    [NonSerialized]
    public PlayerModelInfo ModelInfo;
    [NonSerialized]
    public List<PlayerModelInfo> BodyTypeModels = new List<PlayerModelInfo>();
    protected GameObject hatInstance;
    protected GameObject gloveInstance;

    private PlayerData data;
    
    private FacingState facingState;
    protected float runningDelayTimer;
        
    protected int currentAnimationId;
    
    [NonSerialized]
    public Transform BallCarryingPoint; // the point where the ball attaches when running, typically hand
    
    /// <summary>
    /// -1 matches no index, so the first SetBodyType always activates a model.
    /// </summary>
    private int currentBodyTypeIndex = -1;
    
    protected Transform cachedTransform;

    protected float maxSpeed = 11.9f;
    protected float maxAccel = 4.4f;

    protected Vector3 goalFacing = Vector3.forward;
    protected Vector3 currentFacing = Vector3.forward;
    protected float facingTransitionSpeed = ANGULAR_SPEED_MAX;

    private PlayerMovementInfo currentMovement = new PlayerMovementInfo();
    /// <summary>
    /// Where the queued path ends. Once the path is used up, UpdateRunning steers currentMovement
    /// toward this dir and speed.
    /// </summary>
    protected PlayerMovementInfo goalMovement = new PlayerMovementInfo();
    protected List<PlayerMovementInfo> trajectory = new List<PlayerMovementInfo>();
    protected float turnSpeed = 4f;
    private BackShuffleState shuffleState = BackShuffleState.Other;

    private int ShuffleRunAnimationId = Animator.StringToHash("Base.ShuffleRun");

    protected Vector3 currentRight = Vector3.right;
    
    public int iFieldingIndex;

    public bool finishedRunning = true;
    
    public PlayerData Data { get { return data; } }
    public FacingState Facing { get { return facingState; } }

    /// <summary>
    /// This will return the final movement details, whether or not that 
    /// movement details show up in the the trajectory or not
    /// </summary>
    public PlayerMovementInfo FinalMovement { 
        get {
            if( trajectory.Count > 0) {
                PlayerMovementInfo lastMovement = trajectory[trajectory.Count - 1];
                // The last point counts only if it is not already in the past. Otherwise new
                // queued moves start from where the player is now.
                if (lastMovement.time >= currentMovement.time) {
                    return lastMovement;
                }
            }
            return currentMovement;
        }
    }

    public PlayerMovementInfo CurrentMovement {
        get { return currentMovement; }
    }

	protected virtual void Awake () {
		cachedTransform = transform;
    }
        
    /// <summary>
    /// All body models share one parent and start inactive in Idle. SetBodyType activates exactly
    /// one.
    /// </summary>
    public void AddBodyType(PlayerModelInfo model) {
        BodyTypeModels.Add(model);
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = new Vector3(1, 1, 1);
        model.Parent = this;
        model.Animator.Play("Base.Idle");
        model.gameObject.SetActive(false);
    }
   
    /// <summary>
    /// Will set the model to the passed in body type
    /// </summary>
    /// <param name="type"></param>
    public virtual void SetBodyType(EBodyType type) {
        // The enum value is the list index. Values past the end fall back to the last model, so
        // the list must not be empty.
        int intType = (int)type;
        if (intType >= BodyTypeModels.Count) {
            intType = BodyTypeModels.Count - 1; // just show the last in the list
        }
        // Choosing the same index again does nothing, which keeps the running animation and
        // accessories.
        if (currentBodyTypeIndex != intType) {
            if(ModelInfo != null) {
                PlayAnimation("Base.Idle");
                ModelInfo.gameObject.SetActive(false);
            }
            ModelInfo = BodyTypeModels[intType];
            ModelInfo.gameObject.SetActive(true);
            // The hat and glove still hang from the old model's bones, so UpdateAccessories below
            // moves them to the new one.
            currentBodyTypeIndex = intType;
            PlayAnimation("Base.Idle");
            // update accessories
            UpdateAccessories();
        } 
    
    }
        
    /// <summary>
    /// Have the player and state match the state of the player data. 
    /// Only call this when the body type has changed.
    /// </summary>
    public virtual void UpdateAccessories() {
        // Re-parents the existing instances to the current ModelInfo's attach points. Nothing is
        // created.
        if (hatInstance != null) {
            SetHelmet(hatInstance);
        }
        if (gloveInstance != null) {
            SetGlove(gloveInstance);
        }

    }

    public virtual void Init(PlayerData data) {
        // ModelInfo is null until SetBodyType picks a model, so it must run before the wrists are
        // read.
        this.data = data;
        // we may need to force a model switch automatically
        SetBodyType(data.BodyType);
        // set up the arm hierarchy
        if (Data.Handedness == EHandedness.Left) {
            BallCarryingPoint = ModelInfo.LeftWrist;
        } else {
            BallCarryingPoint = ModelInfo.RightWrist;
        }
    }

    /// <summary>
    /// Allows outside objects to modify the speed
    /// </summary>
    public void InitSpeed (float maxSpeed, float maxAccel) {
        this.maxSpeed = maxSpeed;
        this.maxAccel = maxAccel;
    }
    
    public float GetTopSpeed () {
        return maxSpeed;
    }
    
    public float GetAccel() {
        return maxAccel;
    }
    
    /// <summary>
    /// This should be done in just one frame.
    /// </summary>
    public virtual void Stop () {
        // Moves the player to the world origin at field height, not to its current spot.
        InitPosition (Vector3.zero);
    }
   
    /// <summary>
    /// Enable the player to change their texture for whatever body type they 
    /// currently are.
    /// </summary>
    /// <param name="texture"></param>
    public void SetBodyTexture(Texture texture) {
        SkinnedMeshRenderer[] renders = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer render in renders) {
            // Changing the shared material affects every renderer that uses it.
            // GetComponentsInChildren skips inactive models by default.
            render.sharedMaterials[0].SetTexture("_MainTex", texture);
        }
    }
    
    /// <summary>
    /// Attaches a helmet gameobject to the head
    /// In some cases, the gameobject will be instantiated already
    /// </summary>
    /// <param name="hat"></param>
    public void SetHelmet(GameObject hat) {
        hat.transform.parent = ModelInfo.HatAttachPoint;
        hat.transform.localPosition = Vector3.zero;
        hat.transform.localRotation = Quaternion.identity;
        hat.transform.localScale = Vector3.one;
        hatInstance = hat;
    }
   
    /// <summary>
    /// Attaches a glove to the left wrist
    /// In some cases, the gameobject will be instantiated already
    /// </summary>
    /// <param name="glove"></param>
    public void SetGlove(GameObject glove) {
        glove.transform.parent = ModelInfo.LeftWrist;
        glove.transform.localPosition = Vector3.zero;
        glove.transform.localRotation = Quaternion.identity;
        glove.transform.localScale = Vector3.one;
        gloveInstance = glove;
    }

    /// <summary>
    /// Start the player at the given position
    /// </summary>
	public void InitPosition (Vector3 worldPos)
    {
        worldPos.y = FieldingManager.GetFieldY(worldPos);
        cachedTransform.position = worldPos;
        // The path clock restarts at 0 below, so old points must go.
        ClearTrajectory ();

        currentMovement.Set (worldPos, currentMovement.dir, 0.0f, 0.0f);
        // Set again after currentMovement so the goal holds the new position.
        goalMovement.Set (currentMovement);

	}

    /// <summary>
    /// So, if unlimited accel, then just run distance at curSpeed.
    /// If limited accel, you'll either reach the goal speed or not.
    /// If you don't reach it, then curSpeed + 0.5*accel*t^2 = d.
    /// So, t = (-curSpeed + sqrt(curSpeed^2 + 2*accel*d)) / accel
    /// If you do reach it you can calculate the time later if you want to.
    /// </summary>
    /// <param name="curSpeed"></param>
    /// <param name="targetSpeed"></param>
    protected float GetTimeNeededToCoverDistance (float distance, float curSpeed, float targetSpeed, float accel)
    {
        // With zero acceleration, curSpeed must be non-zero.
        if (Mathf.Approximately (accel, 0.0f)) {
            return distance / curSpeed;
        } else {
            // Example: from rest toward 10 at accel 5, the speed is reached after 10 units, so 10
            // units take 2 s. 2 units at accel 4 from rest never reach that speed and take
            // sqrt(16)/4 = 1 s.
            float distUntilReachingSpeed = (targetSpeed * targetSpeed - curSpeed * curSpeed) * 0.5f / accel;
            if (distUntilReachingSpeed <= distance) {
                // calculate time needed to reach the distance
                float timeWithTargetSpeed = (targetSpeed - curSpeed) / accel + (distance - distUntilReachingSpeed) / targetSpeed;
                return timeWithTargetSpeed;
            } else {
                float remainingSquare = curSpeed * curSpeed + 2.0f * accel * distance;
                float t = (-curSpeed + Mathf.Sqrt (remainingSquare)) / accel;
                return t;
            }
        }
    }

    #region create_trajectory_helper_methods 
    private void AddAccelerationTrajectoryForSpeed(PlayerMovementInfo playerMovement, float endSpeed, float acceleration) {
        float startTime = playerMovement.time;
        float startSpeed = playerMovement.speed;
        Vector3 startPos = playerMovement.pos;
        Vector3 dir = playerMovement.dir.normalized;

        float deltaSpeed = endSpeed - playerMovement.speed;
        float totalTime = deltaSpeed / acceleration;

        if (totalTime != 0.0f) {
            // Example: 12 units/s to 0 at -30 gives totalTime 0.4 s, with ten points 0.04 s apart.
            // acceleration must have the sign of the speed change, or totalTime is negative and
            // the points go back in time.
            float timePerPoint = totalTime / (float)DECELERATION_TRAJECTORY_POINTS;
            for (int i = 0; i < DECELERATION_TRAJECTORY_POINTS; ++i) {
                float time = timePerPoint * (i + 1);
                Vector3 pos = startPos + dir * startSpeed * time + dir * 0.5f * acceleration * time * time;
                float speed = startSpeed + acceleration * time;

                trajectory.Add (new PlayerMovementInfo (pos, dir, speed, startTime + time));
            }

            // Forces the exact end speed against float drift, then moves playerMovement to the
            // last point so the next segment chains from it.
            trajectory [trajectory.Count - 1].speed = endSpeed;
            playerMovement.Set (trajectory [trajectory.Count - 1]);
        } else {
            // Add just one trajectory point for maintaining the speed
            trajectory.Add (new PlayerMovementInfo (playerMovement));
        }
    } 

    // NOTE - this method will change playerMovement
    protected void AddAccelerationTrajectoryForDistance(PlayerMovementInfo playerMovement, float distance, float acceleration) {
        float startSpeed = playerMovement.speed;
        // Solves d = v0*t + a*t²/2 for t. A negative discriminant means braking stops before the
        // distance; it is clamped to 0, so the end speed becomes 0. Example: v0=10, a=-30, d=1
        // gives sqrt(40) ≈ 6.32, t ≈ 0.12 s and an end speed of about 6.32.
        float discrimenant = startSpeed * startSpeed + 2.0f * acceleration * distance;
        float sqrt = 0.0f;
        if (discrimenant > 0.0f) {
            sqrt = Mathf.Sqrt (discrimenant);
        }
        float deltaTime = (sqrt - startSpeed) / acceleration;
        float endSpeed = startSpeed + acceleration * deltaTime;
        // make sure to clamp endSpeed later, externally - if it exceeds max speed, then this will be a problem

        AddAccelerationTrajectoryForSpeed (playerMovement, endSpeed, acceleration);
    }

    private void AddStraightTrajectory(PlayerMovementInfo playerMovement, Vector3 targetPos) {
        Vector3 startPos = playerMovement.pos;
        Vector3 deltaTrans = targetPos - startPos;

        float distance = deltaTrans.magnitude;
        // Constant speed, which must be non-zero. Example: 10 units at 5 units/s takes 2 s, with
        // points every 0.4 s.
        float totalTime = distance / playerMovement.speed;

        for (int i = 1; i <= STRAIGHT_TRAJECTORY_POINTS; ++i) {
            float coef = (float)i / (float)STRAIGHT_TRAJECTORY_POINTS;
            trajectory.Add (new PlayerMovementInfo (startPos + deltaTrans * coef, playerMovement.dir, playerMovement.speed, playerMovement.time + totalTime * coef));
        } 
        playerMovement.Set (trajectory [trajectory.Count - 1]);
    }

    // NOTE - this method will change playerMovement
    private void AddStraightTrajectory(PlayerMovementInfo playerMovement, float distance) {
        Vector3 targetPos = playerMovement.pos + playerMovement.dir * distance;
        AddStraightTrajectory (playerMovement, targetPos);
    }

    /// <summary>
    /// Provides a full turn for the player.
    /// Will require two equal area circles, with a quick little acceleration in the middle (optional)
    /// to ensure the player can get where they need to be.
    /// One circle will be the current direction, and one the final direction.
    /// The final trajectory speed should match the goal speed of the movementInfo
    /// </summary>
    protected void AddTurnTrajectory(PlayerMovementInfo playerMovement, Vector3 targetPos, float radius, float acceleration, float maxSpeed) {
        Vector3 startPos = playerMovement.pos;
        float startTime = playerMovement.time;
        float startSpeed = playerMovement.speed;

        // in the middle, the speed may change with the given acceleration, and once it reaches the top speed, stop changing
        Vector3 radialDir = playerMovement.dir * radius;
        float radialDistSq = radialDir.sqrMagnitude;

        float originalDistSq = (startPos - targetPos).sqrMagnitude;
        // Shrinks the first leg when the target is close, so the curve does not overshoot it.
        // Example: radius 2 and a target 2 away gives 8 > 4, so radialDir is scaled by 4*0.5/4 =
        // 0.5 to length 1.
        if (radialDistSq * 2.0f > originalDistSq) {
            radialDir *= originalDistSq * 0.5f / radialDistSq;
        }

        // final: radialDir and radialFinalDir should both be <= radius
        Vector3 radialFinalDir = targetPos - (playerMovement.pos + radialDir);
        if (radialFinalDir.sqrMagnitude > radius * radius) {
            // can't go all the way to the target because that's outside of our radius
            radialFinalDir = radialFinalDir.normalized * radius;
        }

        Vector3 prevPos = playerMovement.pos;
        float totalTime = 0.0f;
        float curSpeed = startSpeed;
        for (int i = 1; i <= TURN_TRAJECTORY_POINTS; ++i) {
            float coef = (float)i / (float)TURN_TRAJECTORY_POINTS;
	
            // calculate the arc we want to achieve
            Vector3 posOnArc = Vector3.Lerp (startPos + radialDir * coef, startPos + radialDir + radialFinalDir * coef, coef);
            Vector3 deltaTrans = posOnArc - prevPos;
			float deltaDistance = deltaTrans.magnitude;

			float subarcTime = GetTimeNeededToCoverDistance (deltaDistance, curSpeed, maxSpeed, acceleration);

            totalTime += subarcTime;

            // maxSpeed here is a cap while accelerating and a floor while decelerating, so the arc
            // never crosses the goal speed.
            curSpeed += subarcTime * acceleration;
            if (acceleration > 0.0f && curSpeed > maxSpeed) {
                curSpeed = maxSpeed;
            }
            if (acceleration < 0.0f && curSpeed < maxSpeed) {
                curSpeed = maxSpeed;
            }
            // The stored direction is the chord between consecutive arc points, not the tangent.
            trajectory.Add (new PlayerMovementInfo (posOnArc, (posOnArc - prevPos) * (1f / deltaDistance), curSpeed, startTime + totalTime));
			prevPos = posOnArc;
        }
        Vector3 delta = (targetPos - prevPos);
        // Points the final direction at the target when it is more than 0.01 away, so the
        // following straight leg starts along it.
        if (delta.sqrMagnitude > 0.0001f) {
            trajectory [trajectory.Count - 1].dir = (targetPos - prevPos).normalized;
        }
        playerMovement.Set (trajectory [trajectory.Count - 1]);
    }
    #endregion

    /// <summary>
    /// Remove all current trajectory info
    /// </summary>
	public void ClearTrajectory ()
    {		
		trajectory.Clear ();
		// With goal equal to current, UpdateRunning's free-run branch keeps the current heading
		// and speed. Clearing does not stop the player.
		goalMovement.Set (currentMovement);
	}

    /// <summary>
    /// Given a new direction, the method turns in place and then faces that direction
    /// </summary>
    public void QueueTurnTo (Vector3 goalDirection) {
        QueueTurnTo (goalDirection, maxSpeed);
    }

    public void QueueTurnTo (Vector3 goalDirection, float goalSpeed) {
        goalDirection.Normalize ();

        PlayerMovementInfo playerMovement = FinalMovement;
        Vector3 dir = playerMovement.dir;
        Vector3 pos = playerMovement.pos;
        float speed = playerMovement.speed;
        // Mathf.Sign returns 1 for zero, so equal speeds still get +maxAccel. The clamps below
        // then hold the speed at goalSpeed.
        float acceleration = Mathf.Sign (goalSpeed - speed) * maxAccel;

        float startTime = playerMovement.time;

        float turnAngle = Mathf.Deg2Rad * Vector3.Angle (goalDirection, dir);
        // Angular speed in radians per second, 40/speed with turnSpeed 4. At 10 units/s the player
        // turns at 4 rad/s, so 90° (1.57 rad) takes about 0.39 s, split over 5 points.
        float actualTurnSpeed = GetTurnSpeed (speed);

        // Above 30 rad/s, which covers any speed below about 1.33, the player pivots in place
        // instead of arcing.
        if (actualTurnSpeed > FRICTION) {
            QueueTurnOnADime (pos + goalDirection);
            return;
        } else {
            float turnTotalTime = turnAngle / actualTurnSpeed;
            float maxArcTime = turnTotalTime / (float)TURN_TRAJECTORY_POINTS;
            // RotateTowards takes a step in radians, so each point turns by one fifth of the total
            // angle.
            float maxRotationSpeed = turnAngle / (float)TURN_TRAJECTORY_POINTS;
            for (int i = 0; i < TURN_TRAJECTORY_POINTS; ++i) {
                float speedAfterAccel = speed + acceleration * maxArcTime * (i + 1);
                if (acceleration > 0.0f && speedAfterAccel > goalSpeed) {
                    speedAfterAccel = goalSpeed;
                }
                if (acceleration < 0.0f && speedAfterAccel < goalSpeed) {
                    speedAfterAccel = goalSpeed;
                }
                dir = Vector3.RotateTowards (dir, goalDirection, maxRotationSpeed, 0.0f);

                pos = pos + dir * speedAfterAccel * maxArcTime;

                float time = startTime + maxArcTime * (i + 1);
                trajectory.Add (new Player.PlayerMovementInfo (pos, dir, speedAfterAccel, time));
            }
        }
        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Given a goal point, the method changes the final direction and travels to that point
    /// If the goal is 0 distance away, the method changes the final direction, 
    /// and the player will stop if shouldStopAtGoal is true.
    /// </summary>
    /// <param name="goal">Goal pos</param>
    public void QueueRunTo(Vector3 goal, bool shouldStopAtGoal) {
        QueueRunTo (goal, shouldStopAtGoal, maxSpeed, maxAccel);
    }

    /// <summary>
    /// Queue a run to a point with a custom running speed
    /// </summary>
    /// <param name="goal"></param>
    /// <param name="shouldStopAtGoal"></param>
    /// <param name="runningSpeed"></param>
    public void QueueRunTo(Vector3 goal, bool shouldStopAtGoal, float runningSpeed) {
        QueueRunTo (goal, shouldStopAtGoal, runningSpeed, maxAccel);
    }

    /// <summary>
    /// If applicable, queue a pause at the latest goal. 
    /// </summary>
    /// <param name="time"></param>
    public void QueuePause (float time) {
        // The same position later in time holds the player in place for the pause.
        PlayerMovementInfo movement = new PlayerMovementInfo (FinalMovement);
        movement.time += time;
        trajectory.Add (movement);
        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Calculate the turning radius for the current speed using an exponential formula 
    /// to keep players from cutting corners at low speeds and instead forcing them to travel more linearly
    /// </summary>
    /// <returns></returns>
    private float GetTurnRadius(float speed) {
        // The radius grows with the square of speed: 5 units/s gives 0.5, and 10 or more hits the
        // 2.0 cap. Below about 2.24 the radius is under 0.1, and QueueRunTo skips the arc.
        float coef = speed * 0.1f;
        float result = 2.0f * coef * coef;
        if (result > TURN_RADIUS) {
            result = TURN_RADIUS;
        }
        return result;
    }

    /// <summary>
    /// The turnspeed is actually going to change as you go and the player becomes centrifuged
    /// </summary>
    /// <param name="speed"></param>
    /// <returns></returns>
    private float GetTurnSpeed(float speed) {
        float coef = speed * 0.1f;
        if (coef < 0.01f) {
            coef = 0.01f;
        }
        // Clamping coef to 0.01 keeps a standing player finite at 400 rad/s instead of dividing by
        // zero.
        float result = turnSpeed / coef;
        return result;
    }

    /// <summary>
    /// Given a goal, acceleration, and stop, the method plots a trajectory to achieve that goal
    /// </summary>
    /// <param name="goal"></param>
    /// <param name="acceleration"></param>
    public void QueueRunTo(Vector3 goal, bool shouldStopAtGoal, float runningSpeed, float acceleration) {
        float goalSpeed = Mathf.Min (runningSpeed, maxSpeed);
        PlayerMovementInfo playerMovement = new PlayerMovementInfo (FinalMovement);

        // re-calculate goal direction and distance
        Vector3 deltaTrans = goal - playerMovement.pos;
        // A goal within about 0.022 units adds no points. It only moves the last point onto the
        // goal, and only if that point is not already in the past.
        if (deltaTrans.sqrMagnitude < 0.0005f) {
            playerMovement.pos = goal;
            if (shouldStopAtGoal) {
                playerMovement.speed = 0.0f;
            }
            if(trajectory.Count > 0) {
                if(trajectory[trajectory.Count-1].time >= currentMovement.time) {
                    trajectory[trajectory.Count - 1] = playerMovement;
                }
            }
            // goalMovement takes a copy of this point's values, so it stays a separate object from
            // the replaced last point.
            goalMovement.Set (playerMovement);
            return;
        }
        // Seeds the path with its start point so UpdateRunning has a first point to interpolate
        // from.
        if (trajectory.Count == 0) {
            trajectory.Add (new PlayerMovementInfo (playerMovement));
        }

        // carry the last speed over, or make sure to have a nice start movement
        float stopOrMaintainAccel = acceleration;
        // Asking for less than the current speed brakes at FRICTION through the speed-change leg.
        // stopOrMaintainAccel is then negative, which keeps the distance formulas below positive.
        if (runningSpeed < playerMovement.speed) {
            stopOrMaintainAccel = -FRICTION;
        }

        Vector3 curPos = playerMovement.pos;
        // With a constant facing the player strafes, so it heads straight at the goal with no arc.
        if (facingState == FacingState.FaceConstantDirection) {
            playerMovement.dir = (goal - playerMovement.pos).normalized;
        } else {
            if (GetTurnRadius (playerMovement.speed) < 0.1f) {
                playerMovement.dir = (goal - playerMovement.pos).normalized;
            } else {
                // calculate an arc
                bool movingForward = false;
                Vector3 curDir = playerMovement.dir;
                Vector3 goalDir = (goal - playerMovement.pos).normalized;
                float angle = Vector3.Angle (curDir, goalDir);
                // Turns under 45° never brake. At 45° or more and above TURN_SPEED, the player
                // first brakes at FRICTION down to TURN_SPEED.
                if (angle < 45f) {
                    movingForward = false;
                } else if (playerMovement.speed > TURN_SPEED) {
                    movingForward = true;
                }

                if (movingForward) {
                    AddAccelerationTrajectoryForSpeed (playerMovement, TURN_SPEED, -FRICTION);
                }

                // Below goal speed, accelerate along the arc. At or above it with more than 5° to
                // turn, arc while braking toward goalSpeed. Otherwise just aim straight.
                if (playerMovement.speed < goalSpeed) {
                    // accelerate your way towards the goal
                    AddTurnTrajectory (playerMovement, goal, GetTurnRadius (playerMovement.speed), acceleration, goalSpeed);
                } else if (Mathf.Abs(angle) > 5f) {
                    // holding speed, turn
                    AddTurnTrajectory (playerMovement, goal, GetTurnRadius (playerMovement.speed), -FRICTION, goalSpeed);
                } else {
                    playerMovement.dir = (goal - playerMovement.pos).normalized;
                }
            }
        }
        // straight towards goal:
        if ((goal - playerMovement.pos).sqrMagnitude > 0.0005f) {
            float speed = playerMovement.speed;
            // Distance needed to change from the current speed to goalSpeed at
            // stopOrMaintainAccel. Example: 0 to 10 at 4.4 takes 100*0.5/4.4 ≈ 11.4 units. Equal
            // speeds give 0, so the whole run goes to the constant-speed leg.
            float maxSpeedDist = (goalSpeed * goalSpeed - speed * speed) * 0.5f / stopOrMaintainAccel;
            float goalDist = (goal - playerMovement.pos).magnitude;
            float startAccelDist = Mathf.Min (maxSpeedDist, goalDist);

            float normalSpeedDist = 0.0f;
            if (goalDist > maxSpeedDist) {
                normalSpeedDist = goalDist - maxSpeedDist;
            }

            float stopDist = 0.0f;
            if (shouldStopAtGoal) {
                // Braking distance from goalSpeed at FRICTION. Example: 10 units/s gives
                // 100*0.5/30 ≈ 1.67 units.
                stopDist = goalSpeed * goalSpeed * 0.5f / FRICTION;
                if (normalSpeedDist > stopDist) {
                    normalSpeedDist -= stopDist;
                } else {
                    normalSpeedDist = 0.0f;
                    // When the run is too short to reach goalSpeed and still brake at FRICTION,
                    // this finds the peak speed v where the speed-up distance (v²-s²)/(2a) plus
                    // the stopping distance v²/(2F) equals goalDist. Example: s=0, a=4.4, F=30,
                    // goalDist=5 gives v² ≈ 10/0.2606 ≈ 38.4, so v ≈ 6.19, with about 4.36 units
                    // accelerating and 0.64 braking.
                    float goalSpeedToStop = Mathf.Sqrt ((2 * goalDist + (speed * speed / stopOrMaintainAccel)) / (1.0f / stopOrMaintainAccel + 1.0f / FRICTION));
                    startAccelDist = 0.5f * (goalSpeedToStop * goalSpeedToStop - speed * speed) / stopOrMaintainAccel;
                    stopDist = goalDist - startAccelDist;

                    float dist = 0.5f * goalSpeedToStop * goalSpeedToStop / FRICTION;
                    // now we don't have much to interpolate for a smooth stop
                }
            }

            if (startAccelDist > 0.0f) {
                AddAccelerationTrajectoryForDistance (playerMovement, startAccelDist, stopOrMaintainAccel);
            }

            if (normalSpeedDist > 0.0f) {
                AddStraightTrajectory (playerMovement, normalSpeedDist);
            }

            if (stopDist > 0.0f) {
                // Recomputes the deceleration from the speed actually reached, so the stop ends
                // exactly at the goal: v²/(2d). Example: 10 units/s over 1.67 units gives 30.
                float newFriction = playerMovement.speed * playerMovement.speed * 0.5f / stopDist;
                AddAccelerationTrajectoryForDistance (playerMovement, stopDist, -newFriction);
            }
        } else if (shouldStopAtGoal && playerMovement.speed > 0.0f) {
            // The arc ended on the goal, so the player brakes to zero at FRICTION along the
            // current direction.
            AddAccelerationTrajectoryForSpeed (playerMovement, 0.0f, -FRICTION);
        }

        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Jump! Will end when it reaches 0 speed, will need to add a new method for jump 
    /// that lands at a designated point. The assumption is that dir and startSpeed are valid.
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="startSpeed"></param>
    /// <param name="jumpDuration"></param>
    public void QueueJumpAndFall (Vector3 dir, float startSpeed, float jumpDuration) {
        PlayerMovementInfo playerMovement = new PlayerMovementInfo (FinalMovement);
        playerMovement.speed = startSpeed;
        playerMovement.dir = dir;
        if (trajectory.Count == 0) {
            trajectory.Add (new PlayerMovementInfo (playerMovement));
        }
        // Example: 8 units/s for 0.5 s covers 4 units, then slides 64/60 ≈ 1.07 more.
        AddStraightTrajectory (playerMovement, startSpeed * jumpDuration);
        AddAccelerationTrajectoryForSpeed (playerMovement, 0.0f, -FRICTION);

        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    public void QueueBeingPushed (Vector3 dir, float startSpeed) {
        PlayerMovementInfo playerMovement = new PlayerMovementInfo (FinalMovement);
        playerMovement.speed = startSpeed;
        playerMovement.dir = dir;
        if (trajectory.Count == 0) {
            trajectory.Add (new PlayerMovementInfo (playerMovement));
        }
        // The slide distance is startSpeed²/60. Example: 6 units/s slides 0.6.
        AddAccelerationTrajectoryForSpeed (playerMovement, 0.0f, -FRICTION);

        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Jump to a certain spot in the given time.
    /// </summary>
    public void QueueJump(Vector3 target, float time) {
        PlayerMovementInfo movement = new PlayerMovementInfo (FinalMovement);
        float distance = (target - movement.pos).magnitude;
        // target must differ from the current position, and time must be positive.
        movement.speed = distance / time;
        movement.dir = (target - movement.pos) / distance;
        AddStraightTrajectory (movement, target);
        // Lands with a hard brake at 90. Example: 9 units/s stops in 0.1 s.
        AddAccelerationTrajectoryForSpeed (movement, 0.0f, -90f);
        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }
    
    /// <summary>
    /// Slide or deaccelerate.
    /// Careful with giving it an acceleration that would never stop the player.
    /// </summary>
    /// <param name="friction"></param>
    public void QueueStop (float friction = FRICTION) {
        PlayerMovementInfo playerMovement = new PlayerMovementInfo (FinalMovement);
        // A standing player adds one point that copies the current state.
        AddAccelerationTrajectoryForSpeed (playerMovement, 0.0f, -friction);
        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Given a new direction to turn toward, they will spin on the ball of their feet to face that direction.
    /// </summary>
    /// <param name="target"></param>
    public void QueueTurnOnADime (Vector3 target) {
        PlayerMovementInfo movement = new PlayerMovementInfo (FinalMovement);

        Vector3 normDir = target - movement.pos;
        // A target within 0.01 is ignored.
        if (normDir.sqrMagnitude < 0.0001f) {
            return;
        }
        movement.dir = (target - movement.pos).normalized;
        // Same time as the previous point, so the direction snaps with no duration.
        trajectory.Add (new PlayerMovementInfo (movement));
        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    #region debug
    /// <summary>
    /// Ensures that there are no negative time differences between trajectory points, and that the speed isn't too high.
    /// </summary>
    private void ValidateTrajectory () {
        if (trajectory.Count > 0) {
            for (int i = 1; i < trajectory.Count; ++i) {
                float deltaTime = trajectory [i].time - trajectory [i - 1].time;
                if (deltaTime < 0.0f) {
                    Debug.LogError( gameObject.name + " ValidateTrajectory: time difference is negative for the following point: " + i);
                }
                float distance = (trajectory [i].pos - trajectory [i - 1].pos).magnitude;
                if (deltaTime != 0.0f) {
                    float speed = distance / deltaTime;
                    if (speed > maxSpeed * 1.1f) {
                        Debug.LogError(gameObject.name + " ValidateTrajectory: speed is higher than double the max speed for the following point: " + i + " " + (speed));
                    }
                }
            }
        }
    }
    #endregion

    public void StopImmediately () {
        ClearTrajectory ();
        goalMovement.Set (currentMovement);
        // Zeroing both speeds makes the free-run branch hold still.
        currentMovement.speed = 0.0f;
        goalMovement.speed = 0.0f;
    }

    public void RunTo (Vector3 pos) {
        Vector3 delta = pos - currentMovement.pos;
        if (delta.sqrMagnitude < 0.001f) {
            return; // don't bother updating
        }
        // Only the goal changes, and the goal position stays at the current spot. Movement comes
        // from UpdateRunning's free-run branch once any queued path is past.
        goalMovement.Set (currentMovement);
        goalMovement.dir = (pos - currentMovement.pos).normalized;
        goalMovement.speed = maxSpeed;
    }

    public void RunInGeneralDirection (Vector3 pos) {
        Vector3 delta = pos - currentMovement.pos;
        if (delta.sqrMagnitude < 0.001f) {
            return; // don't bother updating
        }
        goalMovement.dir = (pos - currentMovement.pos).normalized;
        goalMovement.speed = maxSpeed;
        // Unlike RunTo, this records the target as the goal position, which GetPositionAfterTime
        // extrapolates from.
        goalMovement.pos = pos;
    }

    public void ForcePosition (Vector3 pos) {
        StopImmediately ();
        goalMovement.pos = pos;
        currentMovement.pos = pos;
    }

	/// <summary>
	/// Updates the running the through the Trajectory.
	/// </summary>
    private bool UpdateRunning (float deltaTime) {
        // While the delay runs, the player stays put and the call reports not finished.
        if (runningDelayTimer > 0.0f) {
            runningDelayTimer -= deltaTime;
            return false;
        }
        float timeAtStart = 0.0f;
        float timeAtEnd = -1.0f;
        // With an empty path timeAtEnd is -1, so any time falls into the free-run branch.
        if (trajectory.Count > 0) {
            timeAtStart = trajectory [0].time;
            timeAtEnd = trajectory [trajectory.Count - 1].time;
        }
        Vector3 startPos = currentMovement.pos;
        float nextTime = currentMovement.time + deltaTime;

        bool goalWasUpdated = false;

        if (nextTime >= timeAtStart && nextTime < timeAtEnd) {
            // applying the trajectory
            int index = 0;
            float indexCoef = 0.0f;
            GetIndexAndCoefForTime (out index, out indexCoef, nextTime);
            // nextTime is below the last point's time, so index+1 is always in range.
            currentMovement.Lerp (trajectory [index], trajectory [index + 1], indexCoef);
            currentMovement.time = nextTime;
			transform.localPosition = currentMovement.pos;
        } else if (nextTime >= timeAtEnd) { // past the final point, re-navigate to final goal
            // Q: how is this possibly going to work when there are no more turns left in the trajectory?
            // A: if the goalMovement checks out, just a straight run to the goal will occur, or simply following the goal direction
            float nextRotateSpeed = GetTurnSpeed (currentMovement.speed);  
            // Turns toward the goal heading at the speed-dependent rate. Example: 4 rad/s at 10
            // units/s.
            Vector3 nextDir = Vector3.RotateTowards (currentMovement.dir, goalMovement.dir, nextRotateSpeed * deltaTime, 0.0f).normalized;
            float nextAcceleration = 0.0f;
            if (currentMovement.speed < goalMovement.speed) {
                nextAcceleration = maxAccel;
            } else if (currentMovement.speed > goalMovement.speed) {
                nextAcceleration = -FRICTION;
            }

            float nextSpeed = currentMovement.speed + nextAcceleration * deltaTime;
            // Clamps so the speed stops at the goal speed instead of overshooting by one frame's
            // change.
            if (nextAcceleration < 0.0f && nextSpeed < goalMovement.speed) {
                nextSpeed = goalMovement.speed;
            }
            if (nextAcceleration > 0.0f && nextSpeed > goalMovement.speed) {
                nextSpeed = goalMovement.speed;
            }
            currentMovement.Set (currentMovement.pos + nextDir * deltaTime * nextSpeed, nextDir, nextSpeed, nextTime);
            transform.localPosition = currentMovement.pos;
            // Returning true sets finishedRunning: the player is past the path and steering on
            // goalMovement.
            goalWasUpdated = true;
        } else { // before the first point. start us off there
            // The fraction reaches 1 when nextTime hits the first point's time.
            currentMovement.Lerp (currentMovement, trajectory [0], deltaTime / (trajectory [0].time - currentMovement.time));
            currentMovement.time = nextTime;
			transform.localPosition = currentMovement.pos;
        }
        return goalWasUpdated;
    }

    /// <summary>
    /// given a timestamp in the trajectory, the method returns the index 
    /// to use for a lerp and the coefficient.
    /// </summary>
    private void GetIndexAndCoefForTime (out int index, out float coef, float time) {
        if (trajectory.Count > 1) {
            // Past the last point, index is Count, which is not a usable index. Callers only pass
            // times before the end.
            if (time <= trajectory [trajectory.Count - 1].time) {
                index = 0;
                for (int i = 1; i < trajectory.Count; ++i) {
                    // Takes the first point at or after time. A time at or before the first point
                    // gives index 0 and coef ≤ 0.
                    if (time <= trajectory [i].time) {
                        index = i - 1;
                        break;
                    }
                }
                float iTime = trajectory [index].time;
                float iPlusOneTime = trajectory [index + 1].time;
                coef = (time - iTime) / (iPlusOneTime - iTime);
            } else {
                index = trajectory.Count;
                coef = 1.0f;
            }
        } else {
            index = 0;
            coef = 0.0f;
        }
    }

    /// <summary>
    /// Update the player's goalMovement to slow down and decelerate at FRICTION to a full stop
    /// </summary>
    protected void StopRunning() {
        trajectory.Clear ();

        // Starts from currentMovement, not FinalMovement, so all queued points are dropped.
        PlayerMovementInfo playerMovement = new PlayerMovementInfo (currentMovement);
        AddAccelerationTrajectoryForSpeed (playerMovement, 0f, -FRICTION);

        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    /// <summary>
    /// Updates the player's goal so that they will slowly stop with a low friction.
    /// </summary>
    public void StopRunningWithLightFriction() {
        trajectory.Clear ();

        PlayerMovementInfo playerMovement = new PlayerMovementInfo (currentMovement);
        AddAccelerationTrajectoryForSpeed (playerMovement, 0f, - LIGHT_FRICTION);

        goalMovement.Set (trajectory [trajectory.Count - 1]);
    }

    #region facing_logic
    /// <summary>
    /// Passing in 0 for transitionTIme will cause the player to immediately face that direction.
    /// </summary>
    /// <param name="facing"></param>
    /// <param name="transitionTime"></param>
    public void SetFacing(FacingState facing, float transitionTime = 0.2f) {
        facingState = facing;

        // Runs first so the arc below is measured to the new goal.
        UpdateGoalFacing ();

        if (Mathf.Approximately (transitionTime, 0.0f)) {
            currentFacing = goalFacing;
            cachedTransform.rotation = Quaternion.LookRotation(currentFacing, Vector3.up);
        } else {
            float arc = Mathf.Deg2Rad * Vector3.Angle (currentFacing, goalFacing);
            // Example: 90° in 0.2 s needs 7.85 rad/s. 180° would need 15.7, is capped at 12.57 and
            // takes 0.25 s.
            facingTransitionSpeed = arc / transitionTime;
            if (facingTransitionSpeed > ANGULAR_SPEED_MAX) {
                facingTransitionSpeed = ANGULAR_SPEED_MAX;
            }
        }

    }

    public void SetFacingDirection(Vector3 dir, float transitionTime = 0.2f) {
        goalFacing = dir.normalized;

        // also update the runnning goal if the player isn't moving
        if( currentMovement.speed == 0.0f ) {
            currentMovement.dir = goalFacing;
        }

        facingState = FacingState.FaceConstantDirection;

        if (Mathf.Approximately (transitionTime, 0.0f)) {
            currentFacing = goalFacing;
            cachedTransform.rotation = Quaternion.LookRotation(currentFacing, Vector3.up);
        } else {
            float angle = Vector3.Angle (currentFacing, goalFacing);
            facingTransitionSpeed = Mathf.Deg2Rad * angle / transitionTime;
            if (facingTransitionSpeed > ANGULAR_SPEED_MAX) {
                facingTransitionSpeed = ANGULAR_SPEED_MAX;
            }
        }
    }

    public void SetFacing (Vector3 lookAt, float transitionTime = 0.2f) {
        Vector3 delta = lookAt - cachedTransform.position;
        // Flattened. A lookAt within about 0.03 horizontally is ignored.
        delta.y = 0.0f;
        if (delta.sqrMagnitude > 0.001f) {
            goalFacing = delta.normalized;
            facingState = FacingState.FaceConstantDirection;

            if (Mathf.Approximately (transitionTime, 0.0f)) {
                currentFacing = goalFacing;
                cachedTransform.rotation = Quaternion.LookRotation(currentFacing, Vector3.up);
            } else {
                float angle = Vector3.Angle (currentFacing, goalFacing);
                facingTransitionSpeed = Mathf.Deg2Rad * angle / transitionTime;
                if (facingTransitionSpeed > ANGULAR_SPEED_MAX) {
                    facingTransitionSpeed = ANGULAR_SPEED_MAX;
                }
            }
        }
    }

    public void FaceBallOnce (float transitionTime = 0.2f) {
    }

    /// <summary>
    /// The only facing that changes every frame.
    /// Follows facing states
    /// </summary>
    private void UpdateGoalFacing () {
        Vector3 backupFacing = goalFacing;
        switch( facingState) {
        case FacingState.FaceRunDirection:
            // A stopped player keeps the last goal. The turn rate is reset to the maximum every
            // frame in this state.
            if (CurrentMovement.speed > 0) {
                goalFacing = CurrentMovement.dir;
            }
            facingTransitionSpeed = ANGULAR_SPEED_MAX;
            break;
        case FacingState.FaceBall:
            goalFacing = GameplayManager.Instance.fieldingManager.Ball.CurrentPosition() - cachedTransform.position;
            break;
        }
        goalFacing.y = 0.0f;
        // Flattening can leave almost nothing, for example with the ball straight overhead. The
        // previous goal then stays.
        if (goalFacing.sqrMagnitude < 0.01f) {
            goalFacing = backupFacing;
        }
        if (goalFacing.sqrMagnitude > 0.01f) {
            goalFacing.Normalize ();
        }
    }

    /// <summary>
    /// Only done once per frame
    /// </summary>
    /// <param name="deltaTime"></param>
    private void UpdateFacing (float deltaTime) {
        UpdateGoalFacing ();

        if (goalFacing != currentFacing) {
            // LateUpdate runs after every Update, so facing uses this frame's final position.
            // Example: 12.57 rad/s at 60 frames/s turns about 0.21 rad (12°) per frame.
            float deltaAngle = facingTransitionSpeed * deltaTime;
            currentFacing = Vector3.RotateTowards (currentFacing, goalFacing, deltaAngle, 0.0f);
            currentFacing.Normalize ();
            cachedTransform.rotation = Quaternion.LookRotation(currentFacing, Vector3.up);

        }

    }
    #endregion

	/// <summary>
    /// We don't care about up/down or facing, just speed, sidespeed, and directional speed
	/// </summary>
	private void UpdateAnimationState() {
		ModelInfo.Animator.SetFloat("Speed", currentMovement.speed);
        
        // Velocity along the facing. Backward speed is clamped at -5.
        float forward = Vector3.Dot (currentFacing, currentMovement.speed * currentMovement.dir);
        if (forward < -5.0f) {
            forward = -5.0f;
        }
		ModelInfo.Animator.SetFloat("ForwardSpeed", forward);

        // up × facing gives the facing's right in Unity's left-handed axes.
        currentRight = Vector3.Cross (Vector3.up, currentFacing);
        float sideSpeed = Vector3.Dot (currentRight, currentMovement.speed * currentMovement.dir);
        if (sideSpeed < -5.0f) {
            sideSpeed = -5.0f;
        }
        // currentAnimationId is read at the end of the previous call, so this checks last frame's
        // state. Shuffle states only change in ShuffleRun while moving sideways faster than 0.2.
        if (ShuffleRunAnimationId == currentAnimationId && Mathf.Abs (sideSpeed) > 0.2f) {
            BackShuffleState newState = BackShuffleState.Other;
            float ratio = Mathf.Abs (forward) / Mathf.Abs (sideSpeed);
            // Example: forward -4 and side -2 give ratio 2, so the state is BackLeft and
            // SidewaysSpeed is fed -4 instead of -2. A ratio above 2.5 means straight back with no
            // sideways speed.
            if (forward < -1.0f && ratio > 0.8f) {
                if (ratio > 2.5f) {
                    newState = BackShuffleState.Back;
                    sideSpeed = 0.0f;
                } else if (sideSpeed < 0.0f) {
                    newState = BackShuffleState.BackLeft;
                    sideSpeed = forward;
                } else {
                    newState = BackShuffleState.BackRight;
                    sideSpeed = -forward;
                }
            }
            if (shuffleState != newState) {
                // Transition clips play only between Back and a diagonal. Other changes just
                // record the new state.
                switch (newState) {
                case BackShuffleState.Back:
                    if (shuffleState == BackShuffleState.BackLeft) {
                        PlayAnimation ("Base.ShuffleBackLeftToBack");
                    } else if (shuffleState == BackShuffleState.BackRight) {
                        PlayAnimation ("Base.ShuffleBackRightToBack");
                    }
                    break;
                case BackShuffleState.BackLeft:
                    if (shuffleState == BackShuffleState.Back) {
                        PlayAnimation ("Base.ShuffleBackToBackLeft");
                    }
                    break;
                case BackShuffleState.BackRight:
                    if (shuffleState == BackShuffleState.Back) {
                        PlayAnimation ("Base.ShuffleBackToBackRight");
                    }
                    break;
                }
                shuffleState = newState;
            }
        }
        ModelInfo.Animator.SetFloat("SidewaysSpeed", sideSpeed );

        currentAnimationId = ModelInfo.Animator.GetCurrentAnimatorStateInfo(0).nameHash;
	}

    /// <summary>
    /// Update the player's speed etc
    /// </summary>
	public virtual void Update () {
        // Order matters: running first, then animation, then field height is reapplied, since
        // UpdateRunning writes the position without it.
        finishedRunning = UpdateRunning(Time.deltaTime);
        UpdateAnimationState();
        
        Vector3 pos = CurrentPosition ();
        pos.y = FieldingManager.GetFieldY (pos);
        cachedTransform.position = pos;
    }

    /// <summary>
    /// Update the player's facing (angle).
    /// Letting the camera ride after the player updates ensures that the camera will see the position of the player
    /// exactly as they're shown
    /// </summary>
    protected virtual void LateUpdate() {
        UpdateFacing(Time.deltaTime);
    }

    /// <summary>
    /// Stop all trajectory and running information for the player
    /// </summary>
    public void StopWhatYoureDoing () {
        StopRunning ();
        currentMovement.speed = 0;
    }

    protected virtual void OnDrawGizmos() {
        if (Application.isPlaying) {
            Gizmos.color = Color.gray;
            Gizmos.DrawSphere (goalMovement.pos, 0.3f);
            Gizmos.color = Color.gray;
            Gizmos.color = Color.green;
            if (trajectory != null && trajectory.Count > 1) {
                for (int i = 0; i < trajectory.Count - 1; ++i) {
                    Gizmos.DrawSphere (trajectory [i].pos, 0.02f);
                    Gizmos.DrawLine (trajectory [i].pos, trajectory [i + 1].pos);
                }
                Gizmos.DrawSphere (trajectory [trajectory.Count - 1].pos, 0.02f);
            }
        }
    }

	public void CrossfadeAnimation(string name, float time=0.2f) {
		if(ModelInfo.Animator != null) {
            ModelInfo.Animator.CrossFade (name, time);
		}
	}

    public void PlayAnimation(string name) {
		if(ModelInfo.Animator != null) {
            ModelInfo.Animator.Play (name);
		}
	}

    public Vector3 CurrentPosition() {
        return cachedTransform.position;
    }

	public Vector3 GetWorldLocation() {
		return CurrentPosition ();
	}

    public void ForceCurrentSpeedImmediately (float fSpeed) {
        float timeAtEnd = -1.0f;
        if (trajectory.Count > 0) {
            timeAtEnd = trajectory [trajectory.Count - 1].time;
        }
        float nextTime = currentMovement.time;

        if (nextTime < timeAtEnd) { // not past the final point

            // applying the trajectory
            int index = 0;
            float indexCoef = 0.0f;
            GetIndexAndCoefForTime (out index, out indexCoef, nextTime);

            // Overwrites the current segment's start with the present state so the rescale starts
            // here.
            trajectory [index].Set (currentMovement);

            float startTime = trajectory[index].time;
            float startSpeed = fSpeed; 
            float invStartSpeed = 1.0f / startSpeed;
            for (int i = index + 1; i < trajectory.Count; ++i) {
                float endTime = trajectory [i].time;
                // Each remaining segment's duration is scaled by its old speed over fSpeed.
                // Example: a 0.5 s segment at 10 with fSpeed 5 becomes 1 s. fSpeed must be
                // non-zero.
                trajectory[i].time = trajectory[i - 1].time + (trajectory[i].time - startTime) * trajectory[i].speed * invStartSpeed;
                trajectory[i].speed = startSpeed;
                startTime = endTime;
            }
            goalMovement.Set (trajectory[trajectory.Count-1]);
        } else { 
            currentMovement.speed = fSpeed;
            goalMovement.speed = fSpeed;
        }
    }

    public float GetCurrentSpeed () {
        return currentMovement.speed;
    }

	public Vector3 GetCurrent3DVelocity() {
		return currentMovement.dir*currentMovement.speed;
	}

    public float GetMaxSpeed () {
        return maxSpeed;
    }

    /// <summary>
    /// Gets the estimated time it should take for the player to reach the target if they're just going in a 
    /// straight run to the point.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public float GetApproximateTimeToTarget(Vector3 target) {
        float distance = (currentMovement.pos - target).magnitude;
        // Straight-line estimate that ignores turns and stopping. Example from rest with 11.9 and
        // 4.4: top speed comes after 2.70 s and 16.1 units, so 30 units take about 3.87 s and 10
        // units take sqrt(88)/4.4 ≈ 2.13 s.
        float timeToMaxSpeed = (maxSpeed - currentMovement.speed) / maxAccel;
        float distToMaxSpeed = currentMovement.speed * timeToMaxSpeed + 0.5f * maxAccel * timeToMaxSpeed * timeToMaxSpeed;
        if( distToMaxSpeed < distance) {
            // top speed is reached before the target, the rest is run at top speed
            return timeToMaxSpeed + (distance - distToMaxSpeed) / maxSpeed;
        }
        float discriminant = currentMovement.speed * currentMovement.speed + 2.0f * maxAccel * distance;
        float sqrt = 0.0f;
        if (discriminant > 0.0f) {
            sqrt = Mathf.Sqrt (discriminant);
        }
        float deltaTime = (sqrt - currentMovement.speed) / maxAccel;
        return deltaTime;
    }

    /// <summary>
    /// Stops counting the trajectory that is too far away into the past (before current time)
    /// But will stop counting the trajectory once an ongoing traajectory is past the end of the current trajectory list
    /// </summary>
    public float GetRemainingTrajectoryDistance() {
        float timeAtStart = 0.0f;
        float timeAtEnd = -1.0f;
        if (trajectory.Count > 0) {
            timeAtStart = trajectory [0].time;
            timeAtEnd = trajectory [trajectory.Count - 1].time;
        }
        float distance = 0.0f;
        float startTime = currentMovement.time;
        if (startTime >= timeAtStart && startTime < timeAtEnd) {
            int index = 0;
            float indexCoef = 0.0f;
            GetIndexAndCoefForTime (out index, out indexCoef, startTime);
            // Segment lengths are duration times end speed, not geometric distance. The current
            // segment counts only its remaining fraction, and times outside the path return 0.
            distance += GetTrajectorySegmentDistance (index) * (1.0f - indexCoef);
            for (int i = index + 1; i < trajectory.Count - 1; ++i) {
                distance += GetTrajectorySegmentDistance (i);
            }
        }
        return distance;
    }

    private float GetTrajectorySegmentDistance(int index) {
        if (index >= trajectory.Count + 1) {
            return 0.0f;
        }
        float dist = (trajectory [index + 1].time - trajectory [index].time) * trajectory [index + 1].speed;
        return dist;
    }

    private float GetTrajectorySegmentDistancePrecise (int index) {
        if (index >= trajectory.Count + 1) {
            return 0.0f;
        }
        float dist = (trajectory [index + 1].pos - trajectory [index].pos).magnitude;
        return dist;
    }

    /// <summary>
    /// This method steps over the remaining trajectory and calculates the time spent 
    /// since the currentTime - the last point.time.
    /// 
    /// Will return 0 if the current time is not actively referencing part of the trajectory
    /// </summary>
    /// <returns></returns>
    public float GetRemainingTrajectoryDuration () {
        float timeAtStart = 0.0f;
        float timeAtEnd = -1.0f;
        if (trajectory.Count > 0) {
            timeAtStart = trajectory [0].time;
            timeAtEnd = trajectory [trajectory.Count - 1].time;
        }
        float score = 0.0f;
        float startTime = currentMovement.time;
        if (startTime >= timeAtStart && startTime < timeAtEnd) {
            score = timeAtEnd - startTime;
        }
        return score;
    }

    /// <summary>
    /// Given a position, return the position after the given number of seconds
    /// </summary>
    public Vector3 GetPositionAfterTime(float time) {
        float timeAtStart = 0.0f;
        float timeAtEnd = -1.0f;
        if (trajectory.Count > 0) {
            timeAtStart = trajectory [0].time;
            timeAtEnd = trajectory [trajectory.Count - 1].time;
        }
        float nextTime = currentMovement.time + time;

        if (nextTime >= timeAtStart && nextTime < timeAtEnd) {
            // applying the trajectory
            int index = 0;
            float indexCoef = 0.0f;
            GetIndexAndCoefForTime (out index, out indexCoef, nextTime);
            return Vector3.Lerp (trajectory [index].pos, trajectory [index + 1].pos, indexCoef);
        } else if (nextTime >= timeAtEnd) { // past the final point, re-navigate to final goal
            // Past the path, extrapolates straight from goalMovement at constant speed, without
            // the acceleration UpdateRunning would apply.
            return goalMovement.pos + goalMovement.dir * goalMovement.speed * (nextTime - goalMovement.time);
        } else { // before the first point. start us off there
            // Before the path, extrapolates linearly from the current state.
            return currentMovement.pos + currentMovement.dir * currentMovement.speed * time;
        }
    }

    public Vector3 GetDirectionAfterTime(float time) {
        float timeAtStart = 0.0f;
        float timeAtEnd = -1.0f;
        if (trajectory.Count > 0) {
            timeAtStart = trajectory[0].time;
            timeAtEnd = trajectory[trajectory.Count - 1].time;
        }
        float nextTime = currentMovement.time + time;

        if (nextTime >= timeAtStart && nextTime < timeAtEnd) {
            // applying the trajectory
            int index = 0;
            float indexCoef = 0.0f;
            GetIndexAndCoefForTime(out index, out indexCoef, nextTime);
            return Vector3.Lerp(trajectory[index].dir, trajectory[index + 1].dir, indexCoef);
        }
        else if (nextTime >= timeAtEnd) { // past the final point, re-navigate to final goal
            return goalMovement.dir;
        }
        else { // before the first point. start us off there
            return currentMovement.dir;
        }
    }
}
