/*
 * Lays out a string as tk2d sprites, one per non-space character, named _imageName plus that
 * character. The pen advances by each sprite's own width plus _width, and by _spaceWidth for a
 * space. The finished row is then shifted for the chosen arrangement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ImageString : MonoBehaviour
{
	public enum ARRANGEMENT
	{
		Left,
		Center,
		Right
	}
	
	public string _imageName;
	public int _width;
	public int _spaceWidth;
	public float _scale;
	public ARRANGEMENT _arrangement=ARRANGEMENT.Left;
	
	public tk2dSprite[] spriteArray;	
	List<string> nameArray = new List<string>();	
	
	public void SetValue(string value)
	{
		nameArray.Clear();
		
		char[] chars = value.ToCharArray();
		for( int i=0; i<value.Length; i++ )
		{
			nameArray.Add(chars[i]+string.Empty);
		}
		
		string[] splitSpace = value.Split(' ');
		
		// Splitting on spaces gives one more part than there are spaces, so this is the space
		// count; spaces take no sprite.
		int spaceCount = splitSpace.Length-1;
		if( nameArray.Count-spaceCount > spriteArray.Length )
		{
			Debug.LogError("error - a lack of sprites");
			return;
		}
						
		float pos_x = 0;
		int count = 0;
		for(int i=0; i<nameArray.Count; i++)
		{			
			if ( nameArray[i] == " " || spriteArray[count] )
			{
				if( nameArray[i] == " " ) {
					pos_x += _spaceWidth;
				} else {
					spriteArray[count].gameObject.SetActive(true);
				
					spriteArray[count].SetSprite(_imageName+nameArray[i]);
					spriteArray[count].scale = new Vector3 (_scale, _scale, 1);
					
					// Each sprite is centered half its width past the pen, and the pen then moves
					// past its other half plus the gap.
					pos_x += spriteArray[count].GetBounds().size.x/2;
					spriteArray[count].transform.localPosition = new Vector3 (pos_x, 0, 0);
					pos_x += spriteArray[count].GetBounds().size.x/2 + _width;
					count++;
				}
			}		
		}
		
		switch(_arrangement)
		{
		    case ARRANGEMENT.Left : break;
		    case ARRANGEMENT.Center : 
				// pos_x now holds the total row width, including the trailing gap, so Center
				// shifts by half of it and Right by all of it.
				for(int i=0; i<count; i++) {		    
					var pos = spriteArray[i].transform.localPosition;
					pos.x -= pos_x/2;
					spriteArray[i].transform.localPosition = pos;
				}
		        break;
		    case ARRANGEMENT.Right : 
		    	for(int i=0; i<count; i++) {
					var pos = spriteArray[i].transform.localPosition;
					pos.x -= pos_x;
					spriteArray[i].transform.localPosition = pos;
				}
		        break;
		}
		
		// Sprites beyond the ones used are hidden.
		for(int i=count; i<spriteArray.Length; i++)
		{
			if ( spriteArray[i] )
			{
				spriteArray[i].gameObject.SetActive(false);
			}
		}			
	}
	
}
