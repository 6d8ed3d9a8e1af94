/*
 * Draws text with a bitmap font held as one texture per glyph, letters A–Z at indices 0–25 and
 * digits from 26 on, through a static instance set in Start. DrawText upper-cases the string and
 * works out the start x from the justification. It then scales around the rect's top-left corner
 * and draws each glyph left to right.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIFontDraw: MonoBehaviour
{
	public List<Texture2D> fontTextures;
	static GUIFontDraw gDrawer;
	void Start()
	{
		gDrawer = this;
	}
	
	void Update()
	{
	}
	
	static int DrawCharacter(char ch, float x, float y)
	{
		int charSpace = GetCharacterWidth(ch);
		
		if (ch >= 'A' && ch <= 'Z')
		{
			int numIndex = ch - 'A';
			GUI.DrawTexture(new Rect(x, y, charSpace, gDrawer.fontTextures[numIndex].height), gDrawer.fontTextures[numIndex]);
		}
		else if (char.IsNumber(ch))
		{
			int numIndex = ch - '0' + 26;
			GUI.DrawTexture(new Rect(x, y, charSpace, gDrawer.fontTextures[numIndex].height), gDrawer.fontTextures[numIndex]);
		}
		
		return charSpace;
	}
		
	/// <summary>
	/// Each glyph's width includes a 2-pixel gap. A space is 24 wide, and any other character is 0
	/// wide and draws nothing.
	/// </summary>
	static int GetCharacterWidth(char ch)
	{
		if (ch >= 'A' && ch <= 'Z')
		{
			int numIndex = ch - 'A';
			int width = gDrawer.fontTextures[numIndex].width;
			return width + 2;
		}
		else if (char.IsNumber(ch))
		{
			int numIndex = ch - '0' + 26;
			int width = gDrawer.fontTextures[numIndex].width;
			return width + 2;
		}
		else if (ch == ' ')
		{
			return 24;
		}
		
		return 0;
	}
			
	public static int GetStringWidth(string text)
	{
		int width = 0;
		foreach (char ch in text)
		{
			width += GetCharacterWidth(ch);
		}
		return width;
	}
	
	public static int DrawText(Rect rect, string text, float scale, Color color, GUIFontStyle style)
	{
		Matrix4x4 origMatrix = GUI.matrix;
		text = text.ToUpper();
		
		float x = rect.x;
		float y = rect.y;
		// E.g. JustifyRight with rect.x 100, width 200, text width 50 and scale 2 gives x = 200 on
		// screen. That becomes 150 before scaling, and the pivot at 100 maps it back to 200.
		if (style == GUIFontStyle.JustifyRight)
		{
			float textW = GetStringWidth(text);
			x = rect.x + (rect.width) - (textW*scale);
		}
		else if (style == GUIFontStyle.JustifyCenter)
		{
			float textW = GetStringWidth(text);
			x = ((int)(rect.width/2.0f) - ((textW*scale)/2.0f)) + rect.x;
		}
		// the offset above is on the screen; the pivot matrix below scales what is drawn from rect.x
		x = rect.x + (x - rect.x) / scale;
		
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(rect.x, rect.y));
		Color origColor = GUI.color;
		GUI.color = color;
		
		foreach (char ch in text)
		{
			float spaceX = DrawCharacter(ch, x, y);
			x = x + spaceX;
		}
		
		GUI.color = origColor;
		GUI.matrix = origMatrix;
		
		// The returned x is the pen position after the last glyph, in unscaled coordinates.
		return (int)x;
	}
}
