/*
 * Decides each frame what one computer-controlled player wants. It writes a unit or zero Velocity
 * and Motivation fields (FacePos, Wants flags) on the owner's CharacterStateController instead of
 * moving anything itself. UpdateControl dispatches on the team manager's game state, then on
 * possession, offense or defense, a pending pass, an alley-oop and a loose ball. Offense spots
 * come from nine preset points that are randomly mirrored and filtered by IsGoodSpot.
 * mRunToPosition, mCampTimer and mAlleyOopTimer persist between frames and are shared by several
 * branches.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIControl : ControlInterface
{
    /// <summary>
    /// World units and seconds: 0.5 is the arrival radius for a run target and 1.5 the cover
    /// radius. 2.5 is the steal reach, 3.0 how long a spot is held, 0.15 the pause after reaching a
    /// cover spot, and 0.5 the gap between alley-oops.
    /// </summary>
    float kNearPosition = 0.5f;
    float kCoverPosition = 1.5f;
    float kStealDistance = 2.5f;
    float kCampTime = 3.0f;
    float kDefenseTime = 0.15f;
    float ALLEYOOP_TIMER = 0.5f;

    /// <summary>
    /// Preset spots all have x ≤ 0 and z ≤ 0; callers mirror copies of them, never the list itself.
    /// </summary>
    List<Vector3> kPositions = new List<Vector3>();
    Vector3 mRunToPosition;
    /// <summary>
    /// Reused by offense (time left at a spot), by post-play defense (time left on a chosen spot)
    /// and by the post-play ball carrier (delay before passing).
    /// </summary>
    float mCampTimer;
    /// <summary>
    /// Starts at 0 and only counts down while the ball-carrier or at-spot offense branches run; an
    /// alley-oop needs it below zero, and starting one resets it to 0.5.
    /// </summary>
    float mAlleyOopTimer;

    /// <summary>
    /// When true, gaining the ball hands control to a teammate run by PlayerControl or
    /// RemoteControl instead of running ball-carrier AI.
    /// </summary>
    bool mShouldSwitch;

    float mTimerOnDefense;

    bool mGoingForPass;
    bool mGoingForDunk;

    Vector3 mPassTarget;

    public AIControl(GameObject owner, bool shouldSwitch)
        : base(owner)
    {
        mShouldSwitch = shouldSwitch;
        kPositions.Add(new Vector3(-5.8f, 0, 0));
        kPositions.Add(new Vector3(-7.3f, 0, -5.2f));
        kPositions.Add(new Vector3(-10.6f, 0, -8.28f));
        kPositions.Add(new Vector3(-16.2f, 0, -8.28f));
        kPositions.Add(new Vector3(-13.85f, 0, -3.9f));
        kPositions.Add(new Vector3(-9.8f, 0, -3.5f));
        kPositions.Add(new Vector3(-9.6f, 0, 0));
        kPositions.Add(new Vector3(-11.7f, 0, -1.75f));
        kPositions.Add(new Vector3(-12.2f, 0, 0));
    }

    /// <summary>
    /// Draws the unmirrored presets, so the spheres show only one quarter's layout. A unit-radius
    /// sphere marks the run target while on offense without the ball.
    /// </summary>
    public void DrawGizmos()
    {
        foreach (Vector3 pos in kPositions)
        {
            Gizmos.DrawSphere(pos, 0.25f);
        }

        if (m_characterStateController.IsOffense() && !m_characterStateController.HasBall)
        {
            Gizmos.DrawSphere(mRunToPosition, 1);
        }
    }

    /// <summary>
    /// The owner is excluded by giving it a distance of 9999. Each of the other three characters
    /// must be more than 4 units away, e.g. a teammate 3.9 units off rejects the spot.
    /// </summary>
    bool IsGoodSpot(Vector3 p)
    {
        TeamManager team = TeamManager.GetTeamManager();
        float kMinDistance = 4.0f;

        //dont' factor in owner
       float distChar1_1 = (Owner == team.character_1_1) ? 9999 : Vector3.Distance(team.character_1_1.transform.position, p);
       float distChar1_2 = (Owner == team.character_1_2) ? 9999 : Vector3.Distance(team.character_1_2.transform.position, p);
       float distChar2_1 = (Owner == team.character_2_1) ? 9999 : Vector3.Distance(team.character_2_1.transform.position, p);
       float distChar2_2 = (Owner == team.character_2_2) ? 9999 : Vector3.Distance(team.character_2_2.transform.position, p);

        if (distChar1_1 > kMinDistance
            && distChar1_2 > kMinDistance
            && distChar2_1 > kMinDistance
            && distChar2_2 > kMinDistance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each preset gets a 5-in-10 chance of z being flipped (Random.Range with ints excludes 10). x
    /// is flipped when the goal has positive x, so the spot sits on the goal's half. If every
    /// candidate is crowded, mRunToPosition keeps its old value.
    /// </summary>
    void PickNewOffenseSpot()
    {
        List<Vector3> positions = new List<Vector3>();

       foreach(Vector3 pos in kPositions)
       {

           Vector3 point = pos;
           if (Random.Range(0, 10) < 5)
           {
               point.z *= -1.0f;
           }
           if (m_characterStateController.GoalPos.x > 0)
           {
               point.x *= -1.0f;
           }
           if(IsGoodSpot(point))
           {
               positions.Add(point);
           }

       }

       if(positions.Count != 0)
       { 
            mRunToPosition = positions[Random.Range(0, positions.Count)];
       }


    }

    /// <summary>
    /// Re-rolled on every call. It never passes with the teammate within 4 units, always passes
    /// when IsCovered() is below 1, and otherwise needs a roll above 0.99424 near the goal or above
    /// 0.9982 anywhere.
    /// </summary>
    bool ShouldPass()
    {
        float distFromGoal = Vector3.Distance(Owner.transform.position, m_characterStateController.GoalPos);
        float teammateFromGoal = Vector3.Distance(m_characterStateController.Teammate.transform.position, m_characterStateController.GoalPos);
        float teammateDist = Vector3.Distance(m_characterStateController.Teammate.transform.position, Owner.transform.position);

        bool tmCovered = false;

        if(teammateDist < 4)
        {
            return false;
        }

       if(m_characterStateController.IsCovered() < 1 )
       {
           tmCovered = true;
       }

       if(tmCovered)
       {
           return true;
       }
       if(distFromGoal < 10 && MyRandom.Range(0f,1.0f) > 0.99424f)
       {
           return true;
       }
       return (MyRandom.Range(0f, 1f) > 0.9982f);
    }

    /// <summary>
    /// Runs each frame while this AI holds the ball. It forces a shot late in the shot clock or
    /// game, finishes a dunk drive once in range, and shoots at the run target. Otherwise it
    /// considers a pass or alley-oop, spins when covered and keeps running.
    /// </summary>
    void DoBallCarrierAI()
    {
        float distFromGoal = Vector3.Distance(Owner.transform.position, m_characterStateController.GoalPos);
        float teammateFromGoal = Vector3.Distance(m_characterStateController.Teammate.transform.position, m_characterStateController.GoalPos);
        float teammateDist = Vector3.Distance(m_characterStateController.Teammate.transform.position, Owner.transform.position);

        if(MainGUI.TheGUI.m_shotClockTimeLeft < 2.0f || MainGUI.TheGUI.m_timeLeft < 2.0f)
        {
            m_characterStateController.Motivation.WantsShoot = true;
        }

        if(mGoingForDunk && m_characterStateController.IsInDunkRange())
        {
            m_characterStateController.Motivation.WantsShoot = true;
        }
        // Arrival here uses 1.5 units (three times kNearPosition). The player stops, faces the
        // goal and shoots, with a pump fake when the roll is below 20 and IsCovered() is below 2.
        if (Vector3.Distance(Owner.transform.position, mRunToPosition) < kNearPosition * 3) //look 3x as large heading to the basket
        {
            m_characterStateController.Motivation.FacePos = m_characterStateController.GoalPos;
            m_characterStateController.Velocity = new Vector3(0, 0, 0);
            m_characterStateController.Motivation.WantsShoot = true;
            int pmp = 20;
            if(MyRandom.Range(0,100) < pmp  && m_characterStateController.IsCovered() < 2)
            {
                m_characterStateController.Motivation.WantsPumpFake = true;
            }

        }
        else
        {
            // No pass is tried during a dunk drive, after a shot was chosen, or while the ball is
            // on a path.
            if (!mGoingForDunk && !m_characterStateController.Motivation.WantsShoot && ShouldPass() && !BasketballScript.GetBasketballScript().IsOnPath())
            {
                TeamManager team = TeamManager.GetTeamManager();
                GameObject teammate = team.GetTeammate(Owner);
                CharacterStateController teammateState = teammate.GetComponentInChildren<CharacterStateController>();

                // An alley-oop needs the teammate in dunk range while this player is not, and the
                // 0.5-second gap to have passed. The teammate is forced into OF_AlleyOop with the
                // windmill animation, and the ball starts the alley-oop.
                if (teammateState.IsInDunkRange() && !m_characterStateController.IsInDunkRange() && mAlleyOopTimer < 0)
                {
                    m_characterStateController.Motivation.WantsAlleyOop = true;
                    teammateState.mDunkAnim = DunkAnim.DA_Windmill;
                    teammateState.ChangeStateIgnoreSameState(CharacterState.OF_AlleyOop);
                    teammateState.Motivation.WantsPass = true;
                    BasketballScript.GetBasketballScript().StartAlleyOop();
                    mAlleyOopTimer = ALLEYOOP_TIMER;
                }
                else
                {
                    m_characterStateController.Motivation.WantsPass = true;
                }

            }
            if (m_characterStateController.IsCovered() < 1)
            {
                m_characterStateController.Motivation.WantsSpin = true;
            }
            // The dunk drive aims one unit short of the goal on the flat line from the owner. E.g.
            // owner (0,0,0), goal (6,3,0): towardGoal becomes (1,0,0) and the target (5,0,0).
            // distFromGoal is 3D, here about 6.7, so under 7.
            if (m_characterStateController.IsCovered() < 2 && distFromGoal < 7)
            {
                Vector3 towardGoal = m_characterStateController.GoalPos - Owner.transform.position;
                towardGoal.y = 0;
                towardGoal.Normalize();
                mRunToPosition = m_characterStateController.GoalPos - towardGoal;
                mRunToPosition.y = 0;
                mGoingForDunk = true;

            }
            mAlleyOopTimer -= Time.deltaTime;
            m_characterStateController.Velocity =  (mRunToPosition - Owner.transform.position).normalized;
            m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;
        }


    }

    /// <summary>
    /// Off-ball offense: run to mRunToPosition, then wait there facing the teammate, or cut for an
    /// alley-oop when conditions allow.
    /// </summary>
    void DoOffenseAI()
    {
        TeamManager team = TeamManager.GetTeamManager();
        GameObject teammate = team.GetTeammate(Owner);

        float teammateDist = Vector3.Distance(m_characterStateController.Teammate.transform.position, Owner.transform.position);
        if(Vector3.Distance(Owner.transform.position, mRunToPosition) < kNearPosition)
        {
            // Cutting for an alley-oop from a reached spot needs dunk range, the expired gap timer
            // and the teammate within 12 units. It skips the rest of the frame.
            if(m_characterStateController.IsInDunkRange() && mAlleyOopTimer < 0 && teammateDist < 12)
            {
                m_characterStateController.mDunkAnim = DunkAnim.DA_Windmill;
                m_characterStateController.ChangeStateIgnoreSameState(CharacterState.OF_AlleyOop);
                mAlleyOopTimer = ALLEYOOP_TIMER;
                BasketballScript.GetBasketballScript().StartAlleyOop();
                return;
            }
            m_characterStateController.Motivation.FacePos = teammate.transform.position;
            m_characterStateController.Velocity = new Vector3(0, 0, 0);


            mAlleyOopTimer -= Time.deltaTime;
            mCampTimer -= Time.deltaTime;
            // A new spot is picked after 3 seconds of waiting, or as soon as another player comes
            // within 4 units of the current one.
            if(mCampTimer < 0f || !IsGoodSpot(mRunToPosition))
            {
                PickNewOffenseSpot();
            }

        }
        else
        {
            //run to spot
            m_characterStateController.Velocity =  (mRunToPosition - Owner.transform.position).normalized;
            // Held at 3 while running so the countdown starts only on arrival.
            mCampTimer = kCampTime;
            m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;
        }

    }

    /// <summary>
    /// With no ball carrier, whichever of the pair is nearer the ball chases it and the other
    /// covers. On a tie both see equal distances, so both cover.
    /// </summary>
    void DoLooseBallAI()
    {
        TeamManager team = TeamManager.GetTeamManager();
        GameObject teammate = team.GetTeammate(Owner);
        GameObject ball = GameObject.Find("BasketballPrefab");

        float dist = Vector3.Distance(Owner.transform.position, ball.transform.position);
        float teammateDist = Vector3.Distance(teammate.transform.position, ball.transform.position);

        if (dist < teammateDist)
        {
            //run to it
            Vector3 runTo = (ball.transform.position - Owner.transform.position);
            runTo.y = 0;

            // Normalizing only beyond one unit lets speed taper close to the ball, e.g. 0.4 units
            // away gives a velocity of length 0.4.
            if(runTo.magnitude > 1.0f)
            { 
                runTo.Normalize();
            }

            m_characterStateController.Velocity = runTo;
            m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;
        }
        else
        {
            //cover one of the players
            float dist1 = Vector3.Distance(team.GetOpponent1(Owner).transform.position, ball.transform.position);
            float dist2 = Vector3.Distance(team.GetOpponent2(Owner).transform.position, ball.transform.position);

            Vector3 coverPos;
            // Covers the opponent farther from the ball, leaving the nearer one to the ball chase.
            if(dist1 > dist2)
            {
                coverPos = team.GetOpponent1(Owner).transform.position;
            }
            else
            {
                coverPos = team.GetOpponent2(Owner).transform.position;
            }

            if(Vector3.Distance(Owner.transform.position, coverPos) < kCoverPosition)
            {
                m_characterStateController.Velocity = new Vector3(0, 0, 0);
                m_characterStateController.Motivation.FacePos = ball.transform.position;
            }
            else
            {
                //run (not attack) to spot
                Vector3 runTo = (coverPos - Owner.transform.position);
                if (runTo.magnitude > 1.0f)
                {
                    runTo.Normalize();
                }

                m_characterStateController.Velocity = runTo;
                m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;

            }
        }

    }

    /// <summary>
    /// The steal roll repeats every frame within 2.5 units of the ball. Because &amp;&amp; binds
    /// tighter than ||, a block is wanted for a shot only while the shooter is above y = 0, but for
    /// any pump fake or dunk.
    /// </summary>
    void CoverBallCarrier(GameObject ballObj, GameObject opp, CharacterStateController oppState)
    {
        //attack
       if(Vector3.Distance(ballObj.transform.position, Owner.transform.position) < kStealDistance && (MyRandom.Range(0f, 1f) > 0.9772f))
       {
           m_characterStateController.Motivation.WantsSteal = true;

       }
       if(oppState.CurrentState == CharacterState.BC_Shoot && opp.transform.position.y > 0 || oppState.CurrentState == CharacterState.BC_PumpFake)
       {
           m_characterStateController.Motivation.WantsBlock = true;

       }
       else if(oppState.CurrentState == CharacterState.BC_Dunk)
       {
           m_characterStateController.Motivation.WantsBlock = true;
       }
    }

    void CoverNonBallCarrier(CharacterStateController bcState)
    {
        if(bcState.CurrentState == CharacterState.BC_Pass)
        {
        }
    }


    /// <summary>
    /// Splits marking with the teammate: if the teammate is nearer opponent 1, this player marks
    /// opponent 2, and otherwise (ties included) opponent 1. The cover spot sits between the marked
    /// opponent and that opponent's goal.
    /// </summary>
    void DoDefenseAI()
    {
        TeamManager team = TeamManager.GetTeamManager();
        GameObject teammate = team.GetTeammate(Owner);
        GameObject teammateToMark = team.GetOpponent1(Owner);
        GameObject teammateToMarkNeighbor = team.GetOpponent2(Owner);
        GameObject ball = GameObject.Find("BasketballPrefab");


        CharacterStateController toMarkState = teammateToMark.GetComponentInChildren<CharacterStateController>();
        CharacterStateController toMarkNeighborState = teammateToMarkNeighbor.GetComponentInChildren<CharacterStateController>();

        float distTM = Vector3.Distance(teammate.transform.position, teammateToMark.transform.position);
        float distTMN = Vector3.Distance(teammate.transform.position, teammateToMarkNeighbor.transform.position);
        float distTMG = Vector3.Distance(teammateToMark.transform.position, toMarkState.GoalPos);
        float distTMNG = Vector3.Distance(teammateToMarkNeighbor.transform.position, toMarkNeighborState.GoalPos);



        //covering

        float coverOffset = 3.0f;
        float normFactor = 10.0f;

        Vector3 coverPos;
        Vector3 faceDest;

        if(distTM < distTMN)
        {
            //cover teammateToMarkNeighbor
            coverOffset *= (distTMNG / normFactor);
            coverPos = (toMarkNeighborState.GoalPos - teammateToMarkNeighbor.transform.position); //  vector to goal from opp
            coverPos.y = 0;
            coverPos = coverPos.normalized * coverOffset + teammateToMarkNeighbor.transform.position;
            faceDest = teammateToMarkNeighbor.transform.position;
            if(toMarkNeighborState.HasBall)
            {
                CoverBallCarrier(ball, teammateToMarkNeighbor, toMarkNeighborState);
            }
            else
            {
                CoverNonBallCarrier(toMarkState);
            }

        }
        else
        {
            //cover teammateToMark
            coverOffset *= (distTMG / normFactor);
            coverPos = (toMarkState.GoalPos - teammateToMark.transform.position);
            coverPos.y = 0;
            coverPos = coverPos.normalized * coverOffset + teammateToMark.transform.position;
            faceDest = teammateToMark.transform.position;
            if(toMarkState.HasBall)
            {
                CoverBallCarrier(ball, teammateToMark, toMarkState);
            }
            else
            {
                faceDest = ball.transform.position;
                CoverNonBallCarrier(toMarkNeighborState);

            }
        }

        // After reaching the cover spot the player holds still for 0.15 seconds facing faceDest
        // before moving again, even if the opponent moves.
        if (mTimerOnDefense <= 0)
        {
            if (Vector3.Distance(Owner.transform.position, coverPos) > kCoverPosition)
            {
                m_characterStateController.Velocity = (coverPos - Owner.transform.position).normalized;
                m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;
            }
            else
            {
                mTimerOnDefense = kDefenseTime;

                m_characterStateController.Velocity = new Vector3(0, 0, 0);
                m_characterStateController.Motivation.FacePos = faceDest;
            }
        }
        else
        {
            mTimerOnDefense -= Time.deltaTime;
            m_characterStateController.Velocity = new Vector3(0, 0, 0);
            m_characterStateController.Motivation.FacePos = faceDest;
        }
    }

    /// <summary>
    /// Positioning after a play: the carrier heads to the ball-in spot and passes, the teammate
    /// camps, and others fetch the ball or hold a spot. It also ends any alley-oop on the ball
    /// every frame.
    /// </summary>
    public void DoPostPlayBallIn()
    {
        GameObject ball = GameObject.Find("BasketballPrefab");

        TeamManager team = TeamManager.GetTeamManager();
        Vector3 dest = Vector3.zero;
        //behave playstart
        if (!m_characterStateController.HasBall)
        {
            if (m_characterStateController.TeammateScript.HasBall)
            {
                //camp near half court circle on basket side
                Vector3 campPos = team.GetGoalPos(team.GetOpponent1(Owner));
                // Halving the goal position gives the point midway between the world origin and
                // that goal, e.g. (14,3,0) becomes (7,0,0) after y is zeroed.
                campPos *= 0.5f;
                campPos.y = 0;
                dest = campPos;
                m_characterStateController.Motivation.FacePos = team.GetGoalPos(team.GetOpponent1(Owner));
            }
            else if(m_characterStateController.IsOffense())
            {
                dest = ball.transform.position;
                m_characterStateController.Motivation.FacePos = m_characterStateController.Motivation.kInvalidPos;
            }
            else
            {
                List<Vector3> positions = new List<Vector3>();

                foreach (Vector3 pos in kPositions)
                {

                    Vector3 point = pos;
                    if (Random.Range(0, 10) < 5)
                    {
                        point.z *= -1.0f;
                    }
                    // This mirrors x when the goal's x is negative, the opposite test from
                    // PickNewOffenseSpot.
                    if (m_characterStateController.GoalPos.x < 0)
                    {
                        point.x *= -1.0f;
                    }

                    positions.Add(point);
                }

                // pick one spot and keep to it (defending in play and a change of offense clear the timer)
                if (mCampTimer <= 0)
                {
                    mRunToPosition = positions[Random.Range(0, positions.Count)];
                    mCampTimer = kCampTime;
                }
                dest = mRunToPosition;
                m_characterStateController.Motivation.FacePos = team.GetGoalPos(team.GetOpponent1(Owner));
            }
        }
        else
        {
            //if has ball, run to designated spot and pass
            dest = team.GetBallInPos(team.GetOpponent1(Owner));
            dest.y = 0;
            Vector3 teammatePos = m_characterStateController.Teammate.transform.position;

            m_characterStateController.Motivation.FacePos = teammatePos;

            // mCampTimer is reset to 0.2 every frame away from the spot, so a pass is wanted 0.2
            // seconds after arriving and every frame after that.
            if(Vector3.Distance(Owner.transform.position, dest) < kNearPosition)
            {
                mCampTimer -= Time.deltaTime;
                if(mCampTimer < 0)
                {
                    m_characterStateController.Motivation.WantsPass = true;
                }
                
            }
            else
            {
                mCampTimer = 0.2f;
            }

        }

        if(Vector3.Distance(Owner.transform.position, dest) < kNearPosition)
        {
            m_characterStateController.Velocity = Vector3.zero; 
        }
        else
        {
            m_characterStateController.Velocity = (dest - Owner.transform.position).normalized;
        }

        BasketballScript.GetBasketballScript().EndAlleyOop();

    }

    /// <summary>
    /// Moves toward the tipoff spot and stops once within one unit of it, so the player can end up
    /// to a unit short, always facing the ball.
    /// </summary>
    public void DoPreTipoffAI()
    {
        GameObject ball = GameObject.Find("BasketballPrefab");
        TeamManager team = TeamManager.GetTeamManager();
        Vector3 dest = team.GetTipoffPos(Owner);

        m_characterStateController.Velocity = dest - Owner.transform.position;

        if(m_characterStateController.Velocity.magnitude > 1.0f)
        { 
            m_characterStateController.Velocity = m_characterStateController.Velocity.normalized;
        }
        else
        {
            m_characterStateController.Velocity = Vector3.zero ;
        }
        m_characterStateController.Motivation.FacePos = ball.transform.position;

    }

    /// <summary>
    /// Recorded here and used by DoReceivePassAI; the flag is cleared when this player gets the
    /// ball or whenever any ball carrier exists.
    /// </summary>
    public override void GoForPass(Vector3 passDest)
    {
        mGoingForPass = true;
        mPassTarget = passDest;
    }

    public override bool GoingForPass()
    {
        return mGoingForPass;
    }

    public void DoReceivePassAI()
    {
        GameObject ball = GameObject.Find("BasketballPrefab");

        m_characterStateController.Velocity = mPassTarget - Owner.transform.position;

        if(m_characterStateController.Velocity.magnitude > 1.0f)
        { 
            m_characterStateController.Velocity = m_characterStateController.Velocity.normalized;
        }
        else
        {
            m_characterStateController.Velocity = Vector3.zero ;
        }

        m_characterStateController.Motivation.FacePos = ball.transform.position;

        if(m_characterStateController.HasBall)
        {
            mGoingForPass = false;
        }
    }

    /// <summary>
    /// Picks one of three dunk animations, chooses the spot to return to afterwards, and enters
    /// OF_AlleyOop.
    /// </summary>
    public  void DoAlleyOopAI()
    {
        GameObject ball = GameObject.Find("BasketballPrefab");
        m_characterStateController.Motivation.FacePos = ball.transform.position;

        List<DunkAnim> list = new List<DunkAnim>();
        list.Add(DunkAnim.DA_EasyDunk);
        list.Add(DunkAnim.DA_2Handed);
        list.Add(DunkAnim.DA_Windmill);

        int index = MyRandom.Range(0, list.Count);
        m_characterStateController.mDunkAnim = list[index];
        PickNewOffenseSpot();
        m_characterStateController.ChangeStateIgnoreSameState(CharacterState.OF_AlleyOop);


    }

    /// <summary>
    /// Only an off-ball player re-picks; zeroing mCampTimer also makes post-play defense choose a
    /// fresh spot.
    /// </summary>
    public override void  ChangedOffenseDefense()
    {
        if(!m_characterStateController.HasBall)
        { 
            PickNewOffenseSpot();
            mCampTimer = 0;
        }
    }

    /// <summary>
    /// Does nothing without an owner or outside GS_Normal. It clears a pending pass once anyone
    /// holds the ball, and a dunk drive once this player is not the carrier, before dispatching on
    /// game state.
    /// </summary>
    public override void UpdateControl()
    {

        if(!Owner)
        {
            return;
        }
        if(MainGUI.TheGUI.State != MainGUI.GUIState.GS_Normal)
        {
            return;
        }

        TeamManager team = TeamManager.GetTeamManager();
        GameObject teammate = team.GetTeammate(Owner);

        if(team.GetBallCarrier())
        {
            mGoingForPass = false;
        }

        if(team.GetBallCarrier() != Owner)
        {
            mGoingForDunk = false;
        }

        switch (team.GetGameState())
        {
            case EGameState.GS_PreGame:
                DoPreTipoffAI();
                break;
            case EGameState.GS_TipOff:
                // A new spot is re-rolled every tipoff frame; only character_1_1 and character_2_1
                // set WantsBlock.
                PickNewOffenseSpot();
                if (Owner == team.character_1_1 || Owner == team.character_2_1)
                {
                    m_characterStateController.Motivation.WantsBlock = true;
                }

                break;
            case EGameState.GS_HalfTime:
                break;
            case EGameState.GS_BallInPlay:
                if (m_characterStateController.HasBall)
                {

                    // With mShouldSwitch set and an AI teammate, the carrier gets no instructions
                    // this frame. DoBallCarrierAI runs only when mShouldSwitch is false.
                    if(mShouldSwitch)
                    { 
                        CharacterStateController tmscript = teammate.GetComponentInChildren<CharacterStateController>();
                        if (tmscript.Control is PlayerControl || tmscript.Control is RemoteControl)
                        {
                            team.SwapControl(Owner, teammate);
                            PickNewOffenseSpot();
                            break;
                        }
                    }
                    else
                    {
                        DoBallCarrierAI();
                    }
                }
                else
                {
                    if (m_characterStateController.IsOffense())
                    {
                       

                        GameObject ball = GameObject.Find("BasketballPrefab");
                        BasketballScript ballScript = ball.GetComponent<BasketballScript>();

                        // Receiving a pass takes priority over an alley-oop, and both over normal
                        // offense.
                        if(ballScript.GetPasser() && mGoingForPass)
                        {
                            DoReceivePassAI();
                        }
                        else if (m_characterStateController.Motivation.WantsAlleyOopPass)
                        {
                            DoAlleyOopAI();
                        }
                        else
                        {
                            GameObject ballCarrier = team.GetBallCarrier();
                            // A shot in flight has a shooter, so offense keeps its spots instead
                            // of chasing until the shot is done.
                            if (!ballCarrier && !ballScript.GetShooter())
                            {
                                DoLooseBallAI();
                            }
                            else
                            {
                                DoOffenseAI();
                            }
                        }
                    }
                    else
                    {
                        mCampTimer = 0;
                        GameObject ballCarrier = team.GetBallCarrier();
                       // Defense chases whenever no one carries the ball, without the shooter
                       // check offense uses.
                       if(!ballCarrier)
                       {
                           DoLooseBallAI();
                       }
                       else
                       {
                           DoDefenseAI();
                       }
                    }
                }
                break;
            case EGameState.GS_PostPlay:
                DoPostPlayBallIn();
                break;
            case EGameState.GS_EndOfGame:
                {
                    break;
                }
        }
    }
}
