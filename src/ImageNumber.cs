/*
 * Shows an integer as a row of tk2d digit sprites drawn from a fixed pool, naming each sprite
 * imageName plus the digit. The glyphs are spaced imageWidth apart, the row is offset for the
 * chosen arrangement, and unused pool sprites are hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ImageNumber : MonoBehaviour
{
	public enum ARRANGEMENT
	{
		Left,
		Center,
		Right
	}
	
	public string imageName;
	public int imageWidth;
	public int imageHeight;
	public float scale;
	public ARRANGEMENT arrangement=ARRANGEMENT.Left;
	public bool zero = false;
	public bool plus = false;
	public bool comma = true;
	
	public tk2dSprite[] spriteArray;
	
	private List<string> numberArray = new List<string>();
	
	public void setValue(int value)
	{
		
		// Digits are read from lowest to highest and inserted at the front, so 305 yields names
		// for 3, 0 and 5; a value of zero still yields one digit.
		int v = value;
		
		numberArray.RemoveRange(0,numberArray.Count);
		
		while(true)
		{
			int digit = v % 10;
			string name = imageName+digit;
			numberArray.Insert(0,name);
				
			v /= 10;
			
			if(v == 0) break;				
		}				
		
		// Nothing changes when the pool is too small for the digit count.
		if( numberArray.Count > spriteArray.Length )
		{
			Debug.LogError("error - a lack of sprites");
			return;
		}
						
		float start_x = 0;
		
		switch(arrangement)
		{
		    case ARRANGEMENT.Left : start_x = 0; break;
		    // Center places glyph centers symmetrically about x 0: with width 20 and three digits,
		    // start is 10 - 30 = -20, giving -20, 0 and 20. Right puts the last digit at 0.
		    case ARRANGEMENT.Center : start_x = imageWidth/2f-imageWidth*numberArray.Count/2f; break;
		    case ARRANGEMENT.Right : start_x = -imageWidth*(numberArray.Count-1); break;
		}
		
		float pos_x = 0;
		bool isPrevComma = false;
		for(int i=0; i<numberArray.Count; i++)
		{			
			if ( spriteArray[i] )
			{
				spriteArray[i].gameObject.SetActive(true);
				
				Vector3 localPos = spriteArray[i].transform.localPosition;
				
				if ( i == 0 ) pos_x = start_x;
				else pos_x += imageWidth;
				
				float pos_y = localPos.y;
				
				if(numberArray[i].Equals(imageName+"comma")) {
					pos_x -= imageWidth/3f;
					isPrevComma = true;
				} else if(isPrevComma) {
					pos_x -= imageWidth/3f;
					isPrevComma = false;
				}
				
				spriteArray[i].transform.localPosition = new Vector3(pos_x, pos_y, localPos.z);
				spriteArray[i].SetSprite(numberArray[i]);
				spriteArray[i].scale = new Vector3(scale, scale, 1);
			}		
		}
		
		// Hiding the rest of the pool keeps a shorter number from leaving stale digits on screen.
		for(int i=numberArray.Count; i<spriteArray.Length; i++)
		{
			if ( spriteArray[i] )
			{
				spriteArray[i].gameObject.SetActive(false);
			}
		}
			
	}

}
