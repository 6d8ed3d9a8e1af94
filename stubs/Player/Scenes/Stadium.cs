// Stand-in for the Unity editor's scene file: the "stadium" level - the court, the LCD tickers and the animated crowd.
using UnityEngine;

public static partial class Scenes
{
	static void BuildStadium()
	{
		Arena.Build();
		// the tickers' and crowd cards' meshes are on their children, as TheWorld looks them up
		Arena.Obj("LCD_strip", Arena.Obj("LCD", null, 0, 6, -18), 0, 0, 0).AddComponent<MeshFilter>();
		Arena.Obj("LCD_strip", Arena.Obj("LCD_2", null, 0, 6, 18), 0, 0, 0).AddComponent<MeshFilter>();
		for (int i = 0; i < 6; i++)
		{
			GameObject crowd = Arena.Obj("crowd_" + i, null, -15 + i * 6, 3, -17);
			crowd.tag = "animcrowd";
			Arena.Obj("crowd_card", crowd, 0, 0, 0).AddComponent<MeshFilter>();
		}
	}
}
