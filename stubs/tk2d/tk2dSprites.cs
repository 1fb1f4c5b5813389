// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite,
// tk2dTiledSprite) and tk2dSpriteCollectionData: they keep their sprite name, colour, scale,
// dimensions and clip rect; no art is drawn.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public string spriteName { get; private set; }

	public void SetSprite(string name)
	{
		spriteName = name;
		Build();
	}

	// Rebuilds the mesh in 2D Toolkit; there is no mesh here.
	public void Build() { }

	// The art has no size here, so the local bounds are empty.
	public Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dSpriteCollectionData : MonoBehaviour { }
