using UnityEngine;

/*
    Class BasketballScript
    This class is such a mess. Sorry :(
*/
public class BasketballScript : MonoBehaviour
{
    #region Private Members
    //Is the ball being controlled by a path instead of by physics?
    private bool mFollowPath;

    //Path timers.
    private float mEndTime, mCurTime;

    //Path starting position and velocity.
    private Vector3 mStartPos, mInitialVelocity;

    //Is this shot stat going to go toward our FGM/FGA?
    //If false, shot or pass could still potentially block or get stolen.
    public bool mMakeShot;

    //If the ball is caught off a backboard or iron, it may be possible to rebound the ball.
    //This is useful if you throw a pass that's lazy and just barely goes over the edge of the backboard, THEN hits the rim.
    private bool mCanBeRebounded;

    //Allow alleyoop passes to occur if set to true.
    public bool mAlleyOopInProgress;

    //If we're not already following a path, we're doing physics and are interested if someone steals the ball or catches it, make a note of who last had the ball.
    private GameObject mLastShooter;

    //Keep track of passer to see who had possession of the ball if ball passed and no one touches it.
    private GameObject mLastPasser;

    //Prepare a score taken by last mLastShooter.
    private int mPotentialScore;

    private Vector3 m_targetPosition;

    private Vector3 m_targetVel;

    private SoundScript mSoundPlayer;
    private BasketballMessage lastCollisionPacket;

    //Accrue time since last update to standard, don't update if it's not time.
    private float timeSinceLastUpdate;

    public Transform leftScoringParticle;
    public Transform rightScoringParticle;

    private ParticleEmitter m_emitter;
    private TrailRenderer m_trailRenderer;
    private Color trailColor;

    private GameObject mBallShadow;
    #endregion

    #region Public Members

    //How much we want the ball to update over the network.
    public int networkUpdatesPerSecond = 15;

    public bool m_bAllowBallUpdates;

    public System.TimeSpan sleepTime = new System.TimeSpan(0, 0, 0, 0, 10);
    #endregion

    private static BasketballScript gBasketballScript = null;



    public bool TrailEmitting { get { return m_trailRenderer.enabled; } }

    #region Public Procedures
    
    /// <summary>
    /// Only one ball may exist: a second instance throws here, and GetBasketballScript returns
    /// whichever registered first.
    /// </summary>
    void Start()
    {
        if (gBasketballScript)
        {
            throw (new System.Exception("Already have a BasketballScript created."));
        }
        else
        {
            gBasketballScript = this;
        }
        

        m_targetPosition = transform.position;
        m_targetVel = rigidbody.velocity;

        mSoundPlayer = GameObject.Find("SoundClipObj").GetComponentInChildren<SoundScript>();
        m_emitter = GetComponentInChildren<ParticleEmitter>();
        m_trailRenderer = GetComponentInChildren<TrailRenderer>();
        m_emitter.emit = false;
        m_trailRenderer.enabled = false;
        m_bAllowBallUpdates = false;
        lastCollisionPacket = null;
        mBallShadow = GameObject.Find("BallShadow");

        mAlleyOopInProgress = false;
    }

    /// <summary>
    /// Gets the velocity of the ball.
    /// 
    /// If the ball is path following, estimate the velocity from the displacement between
    /// curTime and a slightly earlier time (0.99 * curTime), divided by that time step.
    /// </summary>
    /// <returns>The velocity vector of the ball.</returns>
    public Vector3 GetVelocity()
    {
        if (IsOnPath())
        {
            // Below 0.01 s the time step 0.01 * mCurTime gets too small to divide by, so the
            // launch velocity is used instead.
            if (mCurTime > 0.01f)
            {
                // Path height is start + v*t - 4.905*t*t (half of 9.81). Sampling at 0.99*t gives
                // a step of 0.01*t; at t = 1 the y result is v.y - 9.76.
                Vector3 prevPos = mStartPos + mInitialVelocity * (mCurTime * 0.99f) - new Vector3(0, 4.905f * mCurTime * mCurTime * 0.99f * 0.99f, 0);
                Vector3 curPos = mStartPos + mInitialVelocity * mCurTime - new Vector3(0, 4.905f * mCurTime * mCurTime, 0);

                return (curPos - prevPos) / (mCurTime - (mCurTime * 0.99f));
            }
            else
            {
                return mInitialVelocity;
            }
        }
        else
        {
            return rigidbody.velocity;
        }
    }

    /// <summary>
    /// Returns true if the ball is forcibly travelling along a path. 
    /// </summary>
    /// <returns></returns>
    public bool IsOnPath() { return mFollowPath; }

    /// <summary>
    /// Is the ball still rebound-able? Whether this is true or not determines
    /// The rebounding bonus, whether players can grab a ball off the iron or backboard,
    /// and whether or not players can pass to a prospective alleyoop location.
    /// </summary>
    /// <returns></returns>
    public bool CanBeRebounded() { return mCanBeRebounded; }

    /// <summary>
    /// Marks an alley oop as being in progress.
    /// </summary>
    public void StartAlleyOop()
    {
        mAlleyOopInProgress = true;
    }

    /// <summary>
    /// Marks the alley oop as finished.
    /// </summary>
    public void EndAlleyOop()
    {
        mAlleyOopInProgress = false;
    }

    /// <summary>
    /// Is the ball currently going down inside the bounds of the hoop?
    /// </summary>
    /// <returns></returns>
    public bool IsGoalTending()
    {
        // no goaltending in multiplayer games
        if( NetworkManager.Connected )
            return false;

        // Only counts while a shooter is recorded. Off the path the ball must be falling; on the
        // path the estimated velocity is used.
        if (mLastShooter)
        {
            if (IsOnPath() == false)
            {
                if (rigidbody.velocity.y < 0.0f && GetShooter())
                {
                    return true;
                }
            }
            else
            {
                if (GetVelocity().y < 0.0f)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    public static BasketballScript GetBasketballScript()
    {
        return gBasketballScript;
    }

    //Returns who has the Basketball inside of them.
    public GameObject GetBallCarrier()
    {
        //assign the top-level-object to a variable
        GameObject tLO = gameObject.transform.root.gameObject;
            
        // When the ball has no parent, root is the ball itself, so the controller lookup normally
        // finds nothing and null is returned.
        if (!tLO)
        {
            return null;
        }

        //get its CharacterStateController and return it
        CharacterStateController tCSC = tLO.GetComponentInChildren<CharacterStateController>();

        if( !tCSC )
        {
            return null;
        }
        return tCSC.Character;
    }

    //Returns the distance of the ball from the nearest rim.
    public float GetDistanceFromRim()
    {
        // A loose ball reports a huge distance so any "near the rim" check fails.
        if (gameObject.transform.parent == null)
        {
            return 1000000000000.0f;
        }
        // Distance is measured on the ground plane (y zeroed), from the carrier's left toe bone to
        // the goal.
        Vector3 goalPos = TeamManager.GetTeamManager().GetGoalPos(gameObject.transform.root.gameObject);
        goalPos.y = 0;
        Transform ballT = GetBallCarrier().transform.Find("Bip_world/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot/Bip01 L Toe0");
        Vector3 ballPos = ballT.position;
        ballPos.y = 0;
        float dis = Vector3.Distance(ballPos, goalPos);
        return dis;
    }

    /// <summary>
    /// Both branches detach the ball; only the kinematic state differs.
    /// </summary>
    public void FreezeBall(bool bFreeze)
    {
        if (bFreeze == true)
        {
            transform.parent = null;
            rigidbody.isKinematic = true;
        }
        else
        {
            transform.parent = null;
            rigidbody.isKinematic = false;
        }
    }

    #region Basketball Follows Path or Physics

    void Update()
    {
        UpdateTrail();
        SendNetworkPacket();

        //The ball is loose: nobody is carrying it.
        if (gameObject.transform.parent == null)
        {
            // The visitor side applies the host's latest free-flight packet once, then drops it so
            // it isn't applied again.
            if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor)
            {
                if (mFollowPath == false && m_bAllowBallUpdates == true && lastCollisionPacket != null)
                {
                    transform.position = lastCollisionPacket.position;
                    rigidbody.isKinematic = false;
                    // The velocity travels in the message's transform field; see
                    // SendNetworkPacket.
                    rigidbody.velocity = new Vector3(lastCollisionPacket.transform.x, lastCollisionPacket.transform.y, lastCollisionPacket.transform.z);
                    lastCollisionPacket = null;
                }
                else
                {
                    m_targetPosition = transform.position;
                    m_targetVel = rigidbody.velocity;
                }
            }
            if (mFollowPath)
            {
                //Trigger the whistle sound played at half way point of a long enough path.
                if (mEndTime > 1.3f && mCurTime < mEndTime * 0.5f && mCurTime + Time.deltaTime >= mEndTime * 0.5f)
                {
                    mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Whistle, transform.position);
                }

                mCurTime += Time.deltaTime;
                // Misses and passes go back to physics at 85% of their time, e.g. 0.85 s of a 1.0
                // s path.
                if (mCurTime > mEndTime || (!mMakeShot && mCurTime > 0.85f * mEndTime))
                {
                    // Must run while mFollowPath is still true, so the handed-over velocity comes
                    // from the path and not the rigidbody.
                    DisablePath();
                    Vector3 pos = mStartPos + mInitialVelocity * mCurTime - new Vector3(0, 4.905f * mCurTime * mCurTime, 0);
                    rigidbody.position = pos;
                    transform.position = pos;

                    //Because of our "early path ending to increase shot arc", make this smoothly transition to try to go down the net hole
                    if (mMakeShot == true)
                    {
                        // Bends the velocity 65% of the way toward straight down, then halves it,
                        // so the ball drops into the net.
                        rigidbody.velocity = Vector3.Slerp(rigidbody.velocity, new Vector3(0.0f, -1.0f, 0.0f), 0.65f);
                        rigidbody.velocity = rigidbody.velocity * 0.5f;
                    }
                }
                else
                {
                    Vector3 pos = mStartPos + mInitialVelocity * mCurTime - new Vector3(0, 4.905f * mCurTime * mCurTime, 0);
                    transform.position = pos;
                    if (mMakeShot == true)
                    {
                        // Spins about the horizontal axis across the direction of travel, at 720
                        // degrees (two turns) per second.
                        Vector3 X = Vector3.Cross((mStartPos - pos).normalized, Vector3.up).normalized;
                        transform.Rotate(X, -360.0f * 2.0f * Time.deltaTime);
                    }
                }
            }
            else
            {
                // A ball above height 1 with both speeds under 0.5 gets a random kick.
                if (transform.position.y > 1.0f)
                {
                    // make ball move around if it appears to be stuck (seems to happen sometimes after host migration)
                    if (rigidbody.angularVelocity.magnitude < 0.5f &&
                        rigidbody.velocity.magnitude < 0.5f)
                    {
                        rigidbody.velocity = Random.onUnitSphere;
                        rigidbody.angularVelocity = Random.onUnitSphere;
                        rigidbody.WakeUp();
                    }
                }
            }
        }
        else
        {
            // While carried, path and rebound state are cleared and the ball is pinned to its
            // holder's origin.
            mFollowPath = false;
            mCanBeRebounded = false;
            transform.localPosition = Vector3.zero;
            m_targetPosition = transform.position;
            m_targetVel = rigidbody.velocity;
        }
        // The shadow follows x and z at a fixed height just above the floor.
        mBallShadow.transform.position = new Vector3(transform.position.x, 0.04f, transform.position.z);
        mBallShadow.transform.localScale = new Vector3(0.007f, 0.007f, 0.007f); 
         
    }

    public void StartTrail(Color color)
    {
        // Ignored while already emitting, so the colour is only set when a trail starts.
        if (!m_emitter.emit)
        {
            trailColor = color;
            m_trailRenderer.materials[0].SetColor("_TintColor", trailColor);
            m_emitter.emit = true;
            m_trailRenderer.enabled = true;
        }
    }

    public void UpdateTrail()
    {
    }

    public void StopTrail()
    {
        m_emitter.emit = false;
        m_trailRenderer.enabled = false;
    }

    #endregion

    #region Scoring

    //Sets whoever just shot.
    public void SetShooter(GameObject lastShooter)
    {
        // Shooter and passer exclude each other: setting one clears the other. Passing null also
        // stops the trail.
        if (lastShooter == null)
        {
            StopTrail();
        }
        mLastShooter = lastShooter;

        mLastPasser = null;
    }

    //Sets whoever just passed.
    public void SetPasser(GameObject lastPasser)
    {
        if (lastPasser == null)
        {
            StopTrail();
        }
        mLastPasser = lastPasser;

        mLastShooter = null;
    }

    //When we score, how many points?
    public void SetPotentialScore(int potentialScore)
    {
        mPotentialScore = potentialScore;
    }
    #endregion

    #region Making a Shot
    /// <summary>
    /// Makes a dunk.
    /// 
    /// Get the Ball Shooter's control interface. If it's a bot, the camera will not change.
    /// Otherwise, if the control interface is a player and the main camera is the game camera,
    /// then most of the time set the camera mode to be "Dunk".
    /// </summary>
    /// <param name="makeShot"></param>
    public void MakeDunk(bool makeShot)
    {
        mFollowPath = false;
        mMakeShot = makeShot;

        if (mLastShooter != null && makeShot)
        {
            bool fromCommentator = false;
            // The dunk camera is used only when rand falls below 90.
            int rand = MyRandom.Range(0, 100);

            if (rand < 90)
            {
                fromCommentator = true;
            }
            if (fromCommentator)
            {
                ControlInterface controlInterface = mLastShooter.GetComponent<CharacterStateController>().Control;
                if (controlInterface is PlayerControl && Camera.main.name == "CameraGame")
                {
                    CameraScript cameraScript = Camera.main.GetComponent<CameraScript>();
                    if (cameraScript != null)
                    {

                        cameraScript.SetCameraMode(CameraScript.CameraMode.Dunk, 1.0f);
                    }
                }
            }
        }
    }

    //Sets path that the basketball will follow.
    public void SetPath(Vector3 velocity, float timeT, bool makeShot, bool isPass)
    {
        // The shooter wins over the passer. Only the machine that owns that character starts the
        // path and broadcasts it; other machines get it through UpdateBallPosition.
        GameObject shootpass = null;
        if (mLastShooter)
        {
            shootpass = mLastShooter;
        }
        else if (mLastPasser)
        {
            shootpass = mLastPasser;
        }

        CharacterStateController csc = null;
        if (shootpass)
        {
            csc = shootpass.GetComponentInChildren<CharacterStateController>();
        }

        if (csc && csc.IsMine())
        {

            mFollowPath = true;
            mStartPos = transform.position;
            mEndTime = timeT;
            mCurTime = 0;
            mInitialVelocity = velocity;
            mMakeShot = makeShot;
            // Shots and passes can't be rebounded in flight; other paths can.
            if (makeShot == true || isPass == true)
            {
                mCanBeRebounded = false;
            }
            else
            {
                mCanBeRebounded = true;
            }

            rigidbody.isKinematic = true;

            BasketballMessage bMsg = new BasketballMessage();
            bMsg.followPath = true;
            bMsg.position = mStartPos;
            bMsg.pathVel = velocity;
            bMsg.pathTimeT = timeT;
            bMsg.pathMakeShot = makeShot;
            // -1 means "none"; receivers test for >= 0.
            bMsg.lastShooter = -1;
            bMsg.lastPasser = -1;
            bMsg.isPass = isPass;
            if (mLastShooter)
            {
                bMsg.lastShooter = csc.ControlID();
            }
            else if (mLastPasser)
            {
                bMsg.lastPasser = csc.ControlID();
            }

            NetworkManager.SendBasketballUpdate(bMsg);
        }
    }

    //Stops following path.
    public void DisablePath()
    {
        // Can be called when not on a path; then it only turns physics back on. The shot
        // probability is reset only when a path actually ends.
        if (IsOnPath())
        {
            rigidbody.isKinematic = false;
            rigidbody.velocity = GetVelocity();
            mFollowPath = false;
            MainGUI.TheGUI.mShotProbability = -1;
        }
        mFollowPath = false;
        rigidbody.isKinematic = false;
    }
    #endregion

    #region Scoring Structures

    //Gets out the last person who shot.
    public GameObject GetShooter()
    {
        return mLastShooter;
    }

    //Gets out the last person who passed.
    public GameObject GetPasser()
    {
        return mLastPasser;
    }

    //If we're near the goal and the ball is about to go in, and we block the ball...
    //Basically, penalize the person blocking a ball hard for goaltending. Give the points away.
    public void GoalTend()
    {
        MainGUI.TheGUI.SetShotClockState(MainGUI.ShotClockState.Start);
        // Points go to the shooter only if a score was pending; the state is cleared either way.
        if (mPotentialScore != 0 && mLastShooter)
        {
            Score();
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Goaltending, transform.position);
        }

        mLastPasser = null;
        mLastShooter = null;
        mPotentialScore = 0;
    }
    #endregion

    public void HitTop()
    {
        if (TeamManager.GetTeamManager().GetGameState() != EGameState.GS_BallInPlay)
        {
            return;
        }
        MainGUI.TheGUI.SetShotClockState(MainGUI.ShotClockState.Start);
        // Without a made shot, a falling ball is bounced back up instead.
        if (mPotentialScore != 0 && mLastShooter != null && mMakeShot)
        {
            Score();
        }
        else
        {
            TeamManager.GetTeamManager().SetOffense(TeamSide.TS_None);
            if (rigidbody.isKinematic == true)
            {
                DisablePath();
            }
            Vector3 velocity = rigidbody.velocity;
            // The upward speed is 76% of the fall speed, at least 0.25: falling at -4 gives 3.04,
            // at -0.2 gives 0.25. Horizontal speed under 0.5 is replaced with random x and z in
            // [-1, 1].
            if (velocity.y < 0.0f && rigidbody.isKinematic == false)
            {
                velocity.y = 0.0f;
                if (velocity.magnitude < 0.5f)
                {
                    velocity.x = MyRandom.Range(-1.0f, 1.0f);
                    velocity.z = MyRandom.Range(-1.0f, 1.0f);
                }
                velocity.y = Mathf.Max(Mathf.Abs(rigidbody.velocity.y * 0.76f), 0.25f);
                rigidbody.velocity = velocity;
                mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Bounce_on_backboard_metal, transform.position);
            }
        }

        mLastPasser = null;
        mLastShooter = null;
        mPotentialScore = 0;
    }

    public void HitBottom()
    {
        mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Swish, transform.position);
    }

    #region Scores a Basket

    //Called when the Basketball goes through the bottom of the net and the hoop's collider sets mPotentialScore to work.
    public void Score()
    {
        TeamManager tm = TeamManager.GetTeamManager();
        
        // Only the owner of the shooter sends the score. Every machine clears the pending score
        // and both the shooter and the passer.
        if (mLastShooter)
        {
            GameObject lastShooter = mLastShooter;
            if (lastShooter && lastShooter.GetComponentInChildren<CharacterStateController>().IsMine())
            {
                NetworkManager.SendScoreUpdate(lastShooter.GetComponentInChildren<CharacterStateController>().ControlID(), mPotentialScore);
            }

            mPotentialScore = 0;

            SetPasser(null);
            SetShooter(null);
        }
    }

    public void DoScoreEffects()
    {
        TeamManager tm = TeamManager.GetTeamManager();

        // Any value other than 2, including 0, plays the 3-point sound.
        if (mPotentialScore == 2)
        {
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Score2Pt, transform.position);
        }
        else
        {
            mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Score3Pt, transform.position);
        }

        // Home shooters get fireworks at the right particle, everyone else at the left one.
        if (tm.GetTeam(mLastShooter) == TeamSide.TS_Home)
        {
            Fireworks.Shoot(rightScoringParticle.transform.position);
        }
        else
        {
            Fireworks.Shoot(leftScoringParticle.transform.position);
        }

        TeamManager.GetTeamManager().mLastPossessionBy = mLastShooter;

    }

    #endregion

    #region Collides With Something
    public void OnCollisionEnter(Collision colinfo)
    {
        if (TeamManager.GetTeamManager() == false)
        {
            return;
        }
        if (TeamManager.GetTeamManager().Ready == false)
        {
            return;
        }

        foreach (ContactPoint cp in colinfo.contacts)
        {
            // Only colliders with a physics material reach this branch. While the ball is in play,
            // touching the ground also ends the shot or pass.
            if (cp.otherCollider && cp.otherCollider.sharedMaterial)
            {
                if (cp.otherCollider.name == "Ground")
                {
                    m_bAllowBallUpdates = true;

                    if (TeamManager.GetTeamManager().GetGameState() == EGameState.GS_BallInPlay)
                    {
                        TeamManager.GetTeamManager().SetOffense(TeamSide.TS_None);
                        SetShooter(null);
                        SetPasser(null);
                        DisablePath();
                    }
                }
                // Any contact with a material collider clears the passer.
                SetPasser(null);

                if (cp.otherCollider.sharedMaterial.name == "Wood")
                {
                    mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Bounce_on_backboard_wood, transform.position);
                    DisablePath();
                }
                else if (cp.otherCollider.sharedMaterial.name == "Metal")
                {
                    mSoundPlayer.TriggerEvent(CharacterEvent.Sound_Bounce_on_backboard_metal, transform.position);
                    DisablePath();
                }
            }
            else if (cp.thisCollider.name == "BasketballPrefab" && cp.otherCollider.GetComponent<CharacterStateController>())
            {
                // A character touching the ball only matters while nobody carries it.
                if (gameObject.transform.parent == null)
                {
                    CharacterStateController csc = cp.otherCollider.GetComponent<CharacterStateController>();

                    csc.CanGetBall();
                }
            }
            else
            {
                DisablePath();
                SetPasser(null);
            }
        }
    }

    public void UpdateBallPosition(BasketballMessage msg)
    {
        GameObject shootPass = null;

        // The passer id wins over the shooter id when both are set.
        if (msg.lastPasser >= 0)
        {
            shootPass = TeamManager.GetTeamManager().GetObjectByControlID(msg.lastPasser);
            SetPasser(shootPass);
        }
        else
            if (msg.lastShooter >= 0)
            {
                shootPass = TeamManager.GetTeamManager().GetObjectByControlID(msg.lastShooter);
                SetShooter(shootPass);
            }

        if (shootPass && msg.isPass == true)
        {
            if (TeamManager.GetTeamManager().GetTeam(shootPass) == TeamSide.TS_Home)
            {
                TeamManager.GetTeamManager().HomeStats.AddPass(shootPass);
            }
            else
            {
                TeamManager.GetTeamManager().VisitorStats.AddPass(shootPass);
            }
        }

        // update our idea of the ball pos if the shooter or passer is not controlled by us
        if (shootPass && shootPass.GetComponentInChildren<CharacterStateController>().IsMine() == false)
        {
            if (msg.followPath == true)
            {
                transform.parent = null;
                mFollowPath = true;
                mStartPos = msg.position;
                mEndTime = msg.pathTimeT;
                // The path starts at the packet time instead of 0, so it resumes partway along its
                // flight.
                mCurTime = NetworkManager.PacketTime;
                mInitialVelocity = msg.pathVel;
                mMakeShot = msg.pathMakeShot;
                rigidbody.isKinematic = true;
                rigidbody.detectCollisions = true;
                m_bAllowBallUpdates = false;
                lastCollisionPacket = null;
            }
            else
            {
                // Free-flight packets are stored and applied in Update on the visitor side.
                lastCollisionPacket = msg;
                m_bAllowBallUpdates = true;
            }
        }

    }

    private void SendNetworkPacket()
    {
        // Only send updates for the basketball if we are the host
        if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home &&
             transform.parent == null &&
             mFollowPath == false)
        {
            // collect time since last update
            timeSinceLastUpdate += Time.deltaTime;

            // send a network update for the basketball if it's time
            if (timeSinceLastUpdate > 1.0f / networkUpdatesPerSecond)
            {
                // reset time
                timeSinceLastUpdate = 0.0f;

                BasketballMessage msg = new BasketballMessage();
                msg.position = transform.position;
                msg.transform.x = rigidbody.velocity.x;
                msg.transform.y = rigidbody.velocity.y;
                msg.transform.z = rigidbody.velocity.z;
                NetworkManager.SendBasketballUpdate(msg);
            }
        }
    }
    #endregion


    void OnGUI()
    {
    }
}
