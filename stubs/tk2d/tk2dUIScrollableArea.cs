// Stand-in for 2D Toolkit's tk2dUIScrollableArea: holds the length of its content and, while enabled, moves its
// contentContainer up or down with a vertical drag that starts inside the region of the collider on its object (what
// lies in front of it there does not matter), kept between the container's resting height and that plus ContentLength.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength { get; set; }
	float _rest, _startY, _startMouseY;
	bool _dragging;

	void Start()
	{
		_rest = contentContainer.transform.localPosition.y;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Bounds region = GetComponent<Collider>().bounds;
			_dragging = p.x >= region.min.x && p.x <= region.max.x && p.y >= region.min.y && p.y <= region.max.y;
			_startY = contentContainer.transform.localPosition.y;
			_startMouseY = Input.mousePosition.y;
		}
		else if (_dragging && Input.GetMouseButton(0))
		{
			Vector3 pos = contentContainer.transform.localPosition;
			pos.y = System.Math.Min(System.Math.Max(_startY + Input.mousePosition.y - _startMouseY, _rest), _rest + System.Math.Max(ContentLength, 0f));
			contentContainer.transform.localPosition = pos;
		}
		else
			_dragging = false;
	}

	void OnDisable()
	{
		_dragging = false;
	}
}
