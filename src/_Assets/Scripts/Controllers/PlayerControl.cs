using UnityEngine;

// The human player's keys and mouse.
//   arrows / WASD          move (relative to the main camera's view)
//   Space / right mouse    with the ball: shoot (hold to go up, release to let the ball go); without: block / rebound jump
//   E / left mouse         with the ball: pass; without: steal
//   Q                      alley-oop pass (a teammate in dunk range goes up for it)
//   F                      pump fake
//   R / Left Shift         spin move
//   Tab                    on defense: swap control to the teammate
//   moving the mouse       mouse mode: the standing player faces the floor point under the cursor
public class PlayerControl : ControlInterface
{
    bool mMouseMode;
    bool mShootHeld;
    Vector3 mLastMousePos;

    public PlayerControl(GameObject owner)
        : base(owner)
    {
        mLastMousePos = Input.mousePosition;
    }

    public override bool InMouseMode()
    {
        return mMouseMode;
    }

    public override void UpdateControl()
    {
        if (!Owner)
        {
            return;
        }
        if (MainGUI.TheGUI.State != MainGUI.GUIState.GS_Normal)
        {
            return;
        }

        CharacterMotivation motivation = m_characterStateController.Motivation;
        bool hasBall = m_characterStateController.HasBall;

        // move
        Vector3 forward = Vector3.forward;
        if (Camera.main)
        {
            forward = Camera.main.transform.forward;
            forward.y = 0;
            forward.Normalize();
        }
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        Vector3 move = right * Input.GetAxis("Horizontal") + forward * Input.GetAxis("Vertical");
        if (move.magnitude > 1.0f)
        {
            move.Normalize();
        }
        if (move.magnitude < 0.1f)
        {
            move = Vector3.zero;
        }
        m_characterStateController.Velocity = move;

        // face the mouse
        Vector3 mousePos = Input.mousePosition;
        if (mousePos != mLastMousePos)
        {
            mMouseMode = true;
        }
        else if (move != Vector3.zero)
        {
            mMouseMode = false;
        }
        mLastMousePos = mousePos;

        motivation.FacePos = motivation.kInvalidPos;
        if (mMouseMode && move == Vector3.zero && Camera.main)
        {
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            if (ray.direction.y < 0)
            {
                motivation.FacePos = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
            }
        }

        // shoot (held from a press with the ball until released) / block
        bool jumpKey = Input.GetKey(KeyCode.Space) || Input.GetMouseButton(1);
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(1))
        {
            mShootHeld = hasBall;
            if (!hasBall)
            {
                motivation.WantsBlock = true;
                motivation.WantsRebound = true;
            }
        }
        if (!jumpKey)
        {
            mShootHeld = false;
        }
        if (mShootHeld)
        {
            motivation.WantsShoot = true;
        }

        // pass / steal
        if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
        {
            if (hasBall)
            {
                motivation.WantsPass = true;
            }
            else
            {
                motivation.WantsSteal = true;
            }
        }

        // alley-oop pass
        if (Input.GetKeyDown(KeyCode.Q) && hasBall)
        {
            motivation.WantsAlleyOop = true;
            motivation.WantsAlleyOopPass = true;

            CharacterStateController teammateState = m_characterStateController.TeammateScript;
            if (teammateState.IsInDunkRange() && !m_characterStateController.IsInDunkRange())
            {
                teammateState.Motivation.WantsAlleyOopPass = true;
                BasketballScript.GetBasketballScript().StartAlleyOop();
            }
        }

        if (Input.GetKeyDown(KeyCode.F) && hasBall)
        {
            motivation.WantsPumpFake = true;
        }

        if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.LeftShift))
        {
            motivation.WantsSpin = true;
        }

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            motivation.WantsSwapControl = true;
        }
    }
}
