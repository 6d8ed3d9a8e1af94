/*
 * Chooses the first playable scene. In the web player, Update loads the scene that matches the
 * bootstrap's arena name. Elsewhere, OnGUI draws a splash screen with buttons for the character
 * viewer and for each of three arenas.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public Texture splashScreen;
    bool bLoadingNextLevel = false;
	void Start ()
    {
	}
	
	void Update ()
    {
        if (BootStrap.RunningWebPlayer() && !bLoadingNextLevel)
        {
            // The flag is set before loading so later frames don't start the load again. An arena
            // name other than the three listed loads nothing, and because the flag stays set it is
            // not tried again.
            bLoadingNextLevel = true;
            string arena = BootStrap.TheBootstrap.arenaName;
            if (arena == "Stadium")
            {
                Application.LoadLevel("stadium");
            }
            else if (arena == "Roof")
            {
                Application.LoadLevel("rooftop");
            }
            else if (arena == "Beach")
            {
                Application.LoadLevel("ArenaBeach");
            }
        }
    }

    void OnGUI()
    {
        if ( ! BootStrap.RunningWebPlayer() )
        {
            GUI.Box(new Rect(5, 5, Screen.width - 10, Screen.height - 10), "All Star Basketball");
            GUI.DrawTexture(new Rect(10, 10, Screen.width - 20, Screen.height - 20), splashScreen);

            if (GUI.Button(new Rect(Screen.width / 2 - 100, 30, 200, 30), "Character Viewer"))
            {
                Application.LoadLevel("CharacterViewer");
            }

            string buttonText;
            // ybase moves down 40 pixels after each control, so the label and the three arena
            // buttons stack below the viewer button.
            int ybase = 100;

            buttonText = "Select Arena";
            GUI.Label(new Rect(Screen.width / 2 - 40, ybase, 200, 30), buttonText);
            ybase += 40;

            if (GUI.Button(new Rect(Screen.width / 2 - 100, ybase, 200, 30), "Beach"))
            {
                Application.LoadLevel("ArenaBeach");
            }
            ybase += 40;

            if (GUI.Button(new Rect(Screen.width / 2 - 100, ybase, 200, 30), "Rooftop"))
            {
                Application.LoadLevel("rooftop");
            }
            ybase += 40;

            if (GUI.Button(new Rect(Screen.width / 2 - 100, ybase, 200, 30), "Stadium"))
            {
                Application.LoadLevel("stadium");
            }
        }
    }
}
