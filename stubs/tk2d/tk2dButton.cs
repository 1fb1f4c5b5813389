// Stand-in for 2D Toolkit's tk2dButton, with the project's own messageIndex: a tap pressed and released
// on its collider, or Press, sends messageName with messageIndex to targetObject, or when none is set to the nearest object
// up the tree that has a method of that name. A disabled button sends nothing.
using System;
using System.Reflection;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public int messageIndex;
	bool _down, _released;

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) _down = Hit();
		else if (Input.GetMouseButtonUp(0) && _down && Hit()) { _down = false; _released = true; }
	}

	// tk2d sends from its press coroutine, after every Update of the frame.
	void LateUpdate()
	{
		if (_released) { _released = false; Press(); }
	}

	bool Hit()
	{
		RaycastHit hit;
		return Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000) && hit.collider.gameObject == gameObject;
	}

	public void Press()
	{
		if (!isActiveAndEnabled || string.IsNullOrEmpty(messageName)) return;
		GameObject target = targetObject;
		for (Transform t = transform; target == null && t != null; t = t.parent)
			if (Handles(t.gameObject)) target = t.gameObject;
		if (target != null) target.SendMessage(messageName, messageIndex);
	}

	bool Handles(GameObject go)
	{
		foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.GetMember(messageName, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Length > 0)
					return true;
		return false;
	}
}
