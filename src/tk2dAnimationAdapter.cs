/*
 * Rebuilds tk2d sprites and text meshes when animated colour or scale changes, also in the editor.
 * For sprites it watches the sprite's own values; for text it copies the public textColor and
 * textScale onto the mesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour {
	
	tk2dBaseSprite sprite;

	tk2dTextMesh textMesh;
	
	Color color = Color.white;
	Vector3 scale = Vector3.one;
	
	public Color textColor = Color.white;
	public Vector3 textScale = Vector3.one;
	
	void Start()
	{
		sprite = this.GetComponent<tk2dBaseSprite>();

		textMesh = this.GetComponent<tk2dTextMesh>();

		if(sprite != null)
		{
			color = sprite.color;
			scale = sprite.scale;
			
			sprite.Build();
		}

		if(textMesh != null)
		{
			textColor = textMesh.color;
			textScale = textMesh.scale;
			
			textMesh.Commit();
		}
	}
	
	void LateUpdate () 
	{
		DoUpdate();
	}
	
	void DoUpdate()
	{
		if(sprite != null)
		{
			if(sprite.color != color || sprite.scale != scale)
			{
				color = sprite.color;
				scale = sprite.scale;
				
				sprite.Build();
			}
		}

		if(textMesh != null)
		{
			// For text the public fields are the source, and the mesh is overwritten to match
			// them.
			if(textMesh.color != textColor || textMesh.scale != textScale)
			{
				textMesh.color = textColor;
				textMesh.scale = textScale;
				
				textMesh.Commit();
			}
		}
	}
}
