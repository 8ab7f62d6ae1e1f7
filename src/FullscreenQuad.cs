/*
 * Draws a quad covering the whole screen in one colour and alpha with immediate-mode GL. It uses
 * one material loaded on first use and shared by all calls.
 */
using UnityEngine;

public class FullscreenQuad : MonoBehaviour
{
	private static Material m_Material = null;

	public static  void DrawFullScreenQuad(Color color, float alpha)
	{
		DrawFullScreenQuad(color, alpha, 0f);
	}

	public static  void DrawFullScreenQuad(Color color, float alpha, float zoffset)
	{
	
		// Instantiate makes a copy, so setting its colour below does not change the loaded asset.
		if(m_Material == null) 
		{
			// Create material.
			m_Material = Object.Instantiate(Resources.Load("Materials/TransitionMaterial")) as Material;
		}
		
		// The alpha argument replaces the colour's own alpha.
		color.a = alpha;
		
		GL.PushMatrix();
		
		m_Material.color = color;
		m_Material.SetPass(0);
	
		// With the pixel matrix, vertex coordinates are screen pixels, so the corners 0,0 and
		// width,height span the screen.
		GL.LoadPixelMatrix();
		GL.Viewport( new Rect(0,0, Screen.width, Screen.height) );
		
		GL.Begin( GL.QUADS );
		GL.Vertex3(0,0, zoffset);
		GL.Vertex3(0,Screen.height, zoffset);
		GL.Vertex3(Screen.width,Screen.height, zoffset);
		GL.Vertex3(Screen.width,0, zoffset);
		GL.End();

		GL.PopMatrix();

	}
}
