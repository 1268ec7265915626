/*
 * Static helpers: one draws an integer as digit sprites and the other loads an image file into a
 * texture.
 */
using UnityEngine;
using System;

public class Functions : MonoBehaviour
{

	public static void DispNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites)
	{
	
		int _digit;

		for(int i=0; i<digit; i++)
		{
			_digit = score/(int)Math.Pow(10,i)%10;
			renderers[i].sprite = sprites[_digit];
			// renderers[0] holds the ones digit, and zeros above the number's length are blanked:
			// 42 shown in 4 slots gives 2, 4, empty, empty.
			if(i > 0 && i >= score.ToString().Length-1 && _digit == 0) renderers[i].sprite = null;
		}
	}

   	public static Texture2D ReadTexture(string path, int width, int height) 
   	{    
      	byte[] fileData = System.IO.File.ReadAllBytes(path);
      	Texture2D tex = new Texture2D(width, height);
      	tex.LoadImage(fileData);
      	tex.filterMode = FilterMode.Bilinear;
      	return tex;  
  	}

}
