using UnityEngine;
using System.Collections.Generic;


/*A class to handle scaling GUI to the proper sizes.
*FOR THIS TO WORK call GUISizer.BeginGUI before and GUISizer.EndGUI after the GUI calls,
*and lay out the GUI in the reference resolution given by WIDTH and HEIGHT.
*/
public class GUISizer{
    //These variables specify the original intended width * height of the GUI. Modify these to
    //mirror the reference resolution of your GUI. 
    public static float WIDTH = 1024;
    /// <summary>
    /// WIDTH and HEIGHT set the reference aspect ratio used to choose which axis gets scaled.
    /// </summary>
    public static float HEIGHT = 768;

    /// <summary>
    /// Holds the matrix saved by each BeginGUI so nested Begin/End pairs restore in order.
    /// </summary>
    private static List<Matrix4x4> stack = new List<Matrix4x4>();

    //Place before all GUI descriptions.
    public static void BeginGUI() 
	{
        // Every BeginGUI must be matched by one EndGUI, or the stack keeps growing.
        stack.Add(GUI.matrix);

        //Set trasformation matrix for x/y scaling.
        Matrix4x4 mat = new Matrix4x4();
        float sw = Screen.width;
        float sh = Screen.height;
        float rsw = sw / sh;

        float factor = 1;
        Vector3 offset = Vector3.zero;

        //If screen is narrower than the reference, scale to width
        if (rsw < WIDTH/HEIGHT)
		{
            // Uniform scale with letterboxing. For example, at 1280x720 (wider than 4:3) the
            // factor is 720/768 = 0.9375, and offset.x = (1280 - 960) / 2 = 160.
            factor = Screen.width / WIDTH;
            offset.y = ((Screen.height - (HEIGHT * factor))  * 0.5f);
        }
		else
		{
            factor = Screen.height / HEIGHT;
            offset.x = ((Screen.width - (WIDTH * factor))  * 0.5f);
        }

        mat.SetTRS(offset, Quaternion.identity, Vector3.one * factor);

        //Concatenate onto GUI matrix
        GUI.matrix *= mat;
    }

    //Place after all GUI descriptions.
    public static void EndGUI() 
	{
        //Revert to previous GUI matrix
        GUI.matrix = stack[stack.Count-1];
        // Calling EndGUI without a matching BeginGUI indexes an empty list and throws.
        stack.RemoveAt(stack.Count-1);
    }

}
