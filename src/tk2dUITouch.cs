using UnityEngine;

// This is a representation of Unity's Touch structure, except we use it to store touch information
// based on a User Interface item's original touch coordinates, rather then the global space.
public struct tk2dUITouch
{
	public const int MOUSE_POINTER_FINGER_ID = 9999; // unused finger id to use for mouse pointer
	
	/// <summary>
	/// The struct's auto-properties can only be assigned after this() has initialised the struct,
	/// so the chained call is required.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this()
	{
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch(Touch touch) : this()
	{
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
	/// <summary>
	/// Private setters mean a touch cannot change after it is constructed.
	/// </summary>
	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }	
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }
	
	public override string ToString() 
	{
		// The fields are joined with commas in this order: phase, finger id, position, delta
		// position, delta time.
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
