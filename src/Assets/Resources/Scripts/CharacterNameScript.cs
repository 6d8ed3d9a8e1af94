using UnityEngine;
//placeholder script that just follows someone around (in x-z world)
//-stolen from target mesh script

public class CharacterNameScript : MonoBehaviour
{
    /// <summary>
    /// CharacterStateController to focus the GUI element
    /// onto.
    /// </summary>
    CharacterStateController csc;
    GameObject p3DMark;
    float falpha;

    GameObject mBallObj;

    bool bDoOnce;
    private float mAlpha;

    void Start()
    {
    }

    /// <summary>
    /// Sets the CharacterStateController target should be this CNS.
    /// </summary>
    /// <param name="csc"></param>
    public void SetTarget(CharacterStateController csc)
    {
        this.csc = csc;

        // The lookups run only on the first call, so a later target keeps the first marker.
        if (!bDoOnce)
        {
            string n = csc.name;
            // The marker name uses the last three characters of the controller's name; a name
            // shorter than three characters throws.
            n = "3DMarker_" + n.Substring(n.Length - 3, 3);
            p3DMark = GameObject.Find(n);
            bDoOnce = true;

            mBallObj = GameObject.Find("BasketballPrefab");
        }
    }

	void Update()
    {
        Camera temp = Camera.main;
        if (temp.name != "CameraGame")
        {
            if (p3DMark)
            {
                p3DMark.active = false;
            }
            return;
        }

        // no target given yet, or its marker is not in the scene
        if (!p3DMark)
        {
            return;
        }

        CameraScript cs = Camera.main.GetComponent<CameraScript>();
        if (cs.CurrentMode == CameraScript.CameraMode.Normal)
        {
            p3DMark.active = true;
        }
        else
        {
            p3DMark.active = false;
        }

        if (csc == null)
        {
            return;
        }

        if (temp != null && p3DMark.active)
        {
            Vector3 pos = csc.transform.position;
            pos.y = 0.09f;
            p3DMark.transform.position = pos;
            Vector3 viewPos = temp.WorldToViewportPoint(pos);
            float clampedx = Mathf.Clamp(viewPos.x, 0.0f, 1.0f);
            float clampedy = Mathf.Clamp(viewPos.y, 0.0f, 1.0f);

            // The marker fades in while the character is off screen or behind the camera, and
            // fades out when visible, at 0.1 per frame (ten frames from 0 to 1).
            if (clampedx != viewPos.x || clampedy != viewPos.y ||
                viewPos.z < 0.0f)
            {
                mAlpha = Mathf.Min(mAlpha + 0.1f, 1.0f);
            }
            else
            {
                mAlpha = Mathf.Max(mAlpha - 0.1f, 0.0f);
            }

            GUITexture gt = transform.GetComponent<GUITexture>();
            Color c = gt.color;
            c.a = mAlpha;
            gt.color = c;

            if (mAlpha != 0.0f)
            {
                // i'm treating this 16.5 2D space as x,z
                float w = 16.5f;
                float h = 9.0f;

                // center of the court is (0.5,0.5)
                Vector3 n = Vector3.zero;
                // Characters right of the ball pin to the left screen edge, the others to the
                // right edge.
                if (pos.x > mBallObj.transform.position.x) 
                {
                    n.x = 0.010f;
                }
                else
                {
                    n.x = 0.990f;
                }
                // Maps court z from -9..9 to viewport y 0.9..0.1: z = 0 gives 0.5, z = 9 gives
                // 0.1.
                n.y = Mathf.Lerp(0.9f, 0.1f, (pos.z + h) / (h * 2.0f));
                transform.position = n;
            }
        }
    }
}
