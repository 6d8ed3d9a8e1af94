/*
 * Prepares a basketball scene. Start records the singleton, moves a fixed set of named objects to
 * the scene root, picks ticker and crowd objects by level name, and flags loading. The next Update
 * starts GenerateEverything once; it spawns four characters one at a time, waiting for TeamManager
 * to register each before the next, then collects their CharacterStateControllers. Every frame
 * after that, Update scrolls the ticker textures and randomly shifts crowd textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TheWorld : MonoBehaviour
{
    /// <summary>
    /// Start sets bLoadWorld and Update consumes it. GenerateEverything sets bWorldLoaded straight
    /// away, so world generation starts only once.
    /// </summary>
    private bool bLoadWorld = false;
    private bool bWorldLoaded = false;
    public Transform debugBootStrap;

    private GameObject mTicker=null;
    private GameObject mTicker2 = null;

    /// <summary>
    /// Assigned in Start, so Instance is null until this component has started.
    /// </summary>
    private static TheWorld _instance = null;
    public static TheWorld Instance { get { return _instance; } }

    public GameObject character_1_1;	// team.character_1_1 position -2, 0, 2		blue
    public GameObject character_1_2;	// team.character_1_2 position -2, 0, -2		green
    public GameObject character_2_1;	// team.character_2_1 position 2, 0, -2		yellow
    public GameObject character_2_2;	// team.character_2_2 position 2, 0, 2			cyan

    /// <summary>
    /// Filled once the characters exist, in the order 1_1, 1_2, 2_1, 2_2.
    /// </summary>
    public List<CharacterStateController> CharacterList = new List<CharacterStateController>();

    // Locations for the characters
    public Vector3 character_1_1_pos = new Vector3(-2, 0, 2);
    public Vector3 character_1_2_pos = new Vector3(-2, 0, -2);
    public Vector3 character_2_1_pos = new Vector3(2, 0, -2);
    public Vector3 character_2_2_pos = new Vector3(2, 0, 2);

    private NBAStatList stats = new NBAStatList();

    public List<Material> uniforms = new List<Material>();
    private List<GameObject> mCrowd = new List<GameObject>();

    /// <summary>
    /// The index must be within the uniforms list set in the inspector.
    /// </summary>
    public Material GetUniform(int index)
    {
        return this.uniforms[index];
    }

    void Start()
    {
        _instance = this; 

        GameObject obj = null;
        obj = GameObject.Find("UIObject"); obj.transform.parent = null;
        obj = GameObject.Find("backboard_left"); obj.transform.parent = null;
        obj = GameObject.Find("backboard_right"); obj.transform.parent = null;
        obj = GameObject.Find("BasketballPrefab"); obj.transform.parent = null;
        obj = GameObject.Find("BallShadow"); obj.transform.parent = null;
        obj = GameObject.Find("PlayerName_1_1"); obj.transform.parent = null;
        obj = GameObject.Find("PlayerName_1_2"); obj.transform.parent = null;
        obj = GameObject.Find("PlayerName_2_1"); obj.transform.parent = null;
        obj = GameObject.Find("PlayerName_2_2"); obj.transform.parent = null;
        obj = GameObject.Find("TeamManagerPrefab"); obj.transform.parent = null;
        obj = GameObject.Find("3DMarker_Ballcarrier"); obj.transform.parent = null;
        obj = GameObject.Find("3DMarker_1_1"); obj.transform.parent = null;
        obj = GameObject.Find("3DMarker_1_2"); obj.transform.parent = null;
        obj = GameObject.Find("3DMarker_2_1"); obj.transform.parent = null;
        obj = GameObject.Find("3DMarker_2_2"); obj.transform.parent = null;

        // Only the stadium level gets tickers and a crowd; the beach and rooftop levels clear
        // them. Any other level keeps the defaults, null tickers and an empty crowd.
        if (Application.loadedLevelName == "stadium")
        {
            mTicker = GameObject.Find("LCD");
            mTicker2 = GameObject.Find("LCD_2");

            GameObject[] objs = GameObject.FindGameObjectsWithTag("animcrowd");
            foreach (GameObject obj_ in objs)
            {
                this.mCrowd.Add(obj_);
            }
        }
        if (Application.loadedLevelName == "ArenaBeach")
        {
            mTicker = null;
            mTicker2 = null;
            this.mCrowd.Clear();
        }
        if (Application.loadedLevelName == "rooftop")
        {
            mTicker = null;
            mTicker2 = null;
            this.mCrowd.Clear();
        }


        bLoadWorld = true;
    }


    public
    static void HandleStart()
    {

    }


    /// <summary>
    /// Editor-only markers at the four spawn positions, coloured to match the notes on the
    /// character fields.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(character_1_1_pos, 0.25f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(character_1_2_pos, 0.25f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(character_2_1_pos, 0.25f);

        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(character_2_2_pos, 0.25f);
    }

    void Update()
    {
        if (bLoadWorld && !bWorldLoaded)
        {
            this.StartCoroutine("GenerateEverything");
            bLoadWorld = false;
        }

        // The first ticker's u coordinate grows by 0.01 per second and the second's by 0.03. For
        // example, after 100 seconds the first has moved 1.0.
        if (mTicker != null)
        {
            MeshFilter mf = mTicker.GetComponentInChildren<MeshFilter>();
            Vector2[] uv = mf.mesh.uv;

            for (int q = 0; q < uv.Length; q++)
            {
                uv[q] += new Vector2(0.01f * Time.deltaTime, 0);
            }
            mf.mesh.uv = uv;
        }
        if (mTicker2 != null)
        {
            MeshFilter mf = mTicker2.GetComponentInChildren<MeshFilter>();
            Vector2[] uv = mf.mesh.uv;

            for (int q = 0; q < uv.Length; q++)
            {
                uv[q] += new Vector2(0.03f * Time.deltaTime, 0);
            }
            mf.mesh.uv = uv;
        }

        // Animate the characters randomly in the crowd.
        foreach (GameObject cro_char in this.mCrowd)
        {
            // On each frame, a crowd member's texture shifts only when MyRandom.Range(0, oneIn)
            // returns 0. Each shift adds 0.5 to u, so two shifts add up to 1.0.
            const int oneIn = 30;
            if (MyRandom.Range(0, oneIn) == 0)
            {
                MeshFilter mf = cro_char.GetComponentInChildren<MeshFilter>();
                Vector2[] uv = mf.mesh.uv;

                for (int q = 0; q < uv.Length; q++)
                {
                    uv[q] += new Vector2(0.5f, 0);
                }
                mf.mesh.uv = uv;
            }
        }
    }

    /// <summary>
    /// Spawns the same way as GenerateEverything, but collects controllers through
    /// AddToCharacterList, which skips missing objects.
    /// </summary>
    IEnumerator GenerateLocalGame()
    {
        // The instance takes the prefab's name, so it carries no "(Clone)" suffix from
        // Instantiate.
        Instantiate(character_2_1, character_2_1_pos, transform.rotation).name = character_2_1.name;
        // Waits one fixed update at a time until TeamManager holds this character, so each
        // character registers before the next is spawned.
        while (!TeamManager.GetTeamManager().character_2_1)
        {
            yield return new WaitForFixedUpdate();
        }

        Instantiate(character_2_2, character_2_2_pos, transform.rotation).name = character_2_2.name;
        while (!TeamManager.GetTeamManager().character_2_2)
        {
            yield return new WaitForFixedUpdate();
        }

        Instantiate(character_1_1, character_1_1_pos, transform.rotation).name = character_1_1.name;
        while (!TeamManager.GetTeamManager().character_1_1)
        {
            yield return new WaitForFixedUpdate();
        }

        Instantiate(character_1_2, character_1_2_pos, transform.rotation).name = character_1_2.name;
        while (!TeamManager.GetTeamManager().character_1_2)
        {
            yield return new WaitForFixedUpdate();
        }

        AddToCharacterList("character1_1");
        AddToCharacterList("character1_2");
        AddToCharacterList("character2_1");
        AddToCharacterList("character2_2");
    }

    IEnumerator GenerateEverything()
    {
        // Set before the first yield so a later Update does not start a second copy of this
        // coroutine.
        bWorldLoaded = true;

        Instantiate(character_2_1, character_2_1_pos, transform.rotation).name = character_2_1.name;
        while (!TeamManager.GetTeamManager().character_2_1)
        {
            yield return new WaitForFixedUpdate();
        }
        Instantiate(character_2_2, character_2_2_pos, transform.rotation).name = character_2_2.name;
        while (!TeamManager.GetTeamManager().character_2_2)
        {
            yield return new WaitForFixedUpdate();
        }
        Instantiate(character_1_1, character_1_1_pos, transform.rotation).name = character_1_1.name;
        while (!TeamManager.GetTeamManager().character_1_1)
        {
            yield return new WaitForFixedUpdate();
        }
        Instantiate(character_1_2, character_1_2_pos, transform.rotation).name = character_1_2.name;
        while (!TeamManager.GetTeamManager().character_1_2)
        {
            yield return new WaitForFixedUpdate();
        }

        
        // Unlike AddToCharacterList, these lookups have no null checks, so each named object must
        // exist with a controller in its children.
        this.CharacterList.Add(GameObject.Find("character1_1").GetComponentInChildren<CharacterStateController>());
        this.CharacterList.Add(GameObject.Find("character1_2").GetComponentInChildren<CharacterStateController>());
        this.CharacterList.Add(GameObject.Find("character2_1").GetComponentInChildren<CharacterStateController>());
        this.CharacterList.Add(GameObject.Find("character2_2").GetComponentInChildren<CharacterStateController>());
    }
    /// <summary>
    /// A missing object or controller is skipped, and nothing is added for it.
    /// </summary>
    void AddToCharacterList(string charName)
    {
        GameObject obj = GameObject.Find(charName);
        if (obj != null)
        {
            CharacterStateController controller = obj.GetComponentInChildren<CharacterStateController>();
            if (controller != null)
            {
                this.CharacterList.Add(controller);
            }
        }
    }

}
