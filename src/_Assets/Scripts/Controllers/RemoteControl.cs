using UnityEngine;

// A character played on the other machine: no input here; it repeats the motivation of the last network update.
public class RemoteControl : ControlInterface
{
    public RemoteControl(GameObject owner)
        : base(owner)
    {
    }

    public override void UpdateControl()
    {
        if (!Owner)
        {
            return;
        }

        // its position comes with the updates, it is not moved from here
        m_characterStateController.Velocity = Vector3.zero;

        CharacterMotivation last = m_characterStateController.LastMotivation;
        if (last != null)
        {
            m_characterStateController.Motivation.Copy(last);
            m_characterStateController.Motivation.FacePos = last.FacePos;
        }
    }
}
