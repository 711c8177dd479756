/*
 * Draws a texture at a screen point at its own pixel size.
 */
using UnityEngine;

public class Drawing
{
	public static void DrawTexture(int x, int y, Texture2D texture)
	{
		GUI.DrawTexture(new Rect(x, y, texture.width, texture.height), texture);
	}
}
