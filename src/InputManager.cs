/*
 * A scene component that records where mouse button 0 was last pressed. Check reports whether the
 * pointer is still within 20 pixels of that point.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    Vector3 _touchPos;
    static InputManager instance = null;
    public static InputManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<InputManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			_touchPos = Input.mousePosition;
		}
    }

	public Vector3 GetPos() {
		return _touchPos;
	}

	public bool Check() {
		if((Input.mousePosition - _touchPos).magnitude > 20) {
			return false;
		}
		return true;
	}
}
