using UnityEngine;

/// <summary>
/// tk2d User Interface SpriteAnimator Component, attach this to any object to display a sprite animation
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{	
	/// <summary>
	/// Uses the UI delta time rather than scaled time, so the animation keeps playing while
	/// Time.timeScale is zero.
	/// </summary>
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
