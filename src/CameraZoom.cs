using UnityEngine;

/// <summary>
/// On the game camera: moves toward the hero during the skill cut-in and back. It runs on Time.time
/// because the game is paused meanwhile.
/// </summary>
public class CameraZoom : MonoBehaviour
{
	private static CameraZoom instance = null;
	public static CameraZoom I
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType<CameraZoom>();
				if (instance == null) {
					Debug.LogError("Nothing" + instance);
					return null;
				}
			}
			return instance;
		}
	}

	// Seconds of one move, and the part of the way to the hero the camera goes.
	const float _moveTime = 0.2f;
	const float _zoomRate = 0.3f;

	private Vector3 _defaultPos;
	private Vector3 _startPos;
	private Vector3 _targetPos;
	private float _startTime;
	private bool _isMove;

	void Awake()
	{
		_defaultPos = transform.localPosition;
	}

	public void Zoom(Vector3 heroLocalPos)
	{
		Vector3 pos = _defaultPos + (heroLocalPos - _defaultPos) * _zoomRate;
		pos.z = _defaultPos.z;
		MoveTo(pos);
	}

	public void Cancel()
	{
		MoveTo(_defaultPos);
	}

	public void SetDefault()
	{
		_isMove = false;
		transform.localPosition = _defaultPos;
	}

	void MoveTo(Vector3 pos)
	{
		_startPos = transform.localPosition;
		_targetPos = pos;
		_startTime = Time.time;
		_isMove = true;
	}

	void Update()
	{
		if (!_isMove)
			return;

		float rate = Mathf.Min((Time.time - _startTime) / _moveTime, 1f);
		transform.localPosition = Vector3.Lerp(_startPos, _targetPos, rate);

		if (rate >= 1f)
			_isMove = false;
	}
}
