/*
 * Shows a pooled message that rises 100 units and fades over its lifetime, then hands itself back
 * through the callback given to Init.
 */
using UnityEngine;

public class Toast : MonoBehaviour {
    public TextMesh _text;

    private ObjectDestroyDelegate _OnObjDestroy = null;

    private float _viewTime = 0.0f;
    private float _lifeTime = 0;    //메세지 보여지는 시간

    private Vector3 _startPos = Vector3.zero;
    private Vector3 _endPos = Vector3.zero;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }

    public void View(string msg, Vector3 pos, float lifeTime)
    {
        // The start position and the current local position both become pos.
        _startPos = transform.localPosition = pos;
        _endPos = pos + new Vector3( 0, 100f, 0 );
        _lifeTime = lifeTime;

        _viewTime = Time.time;

        GetComponent<tk2dSlicedSprite>().color = Color.white;
        _text.color = Color.white;

        TextManager.I.SetText( _text, msg );
    }

    void Update()
    {
        // A zero view time marks the toast idle; View sets it and the end of the lifetime resets
        // it.
        if (_viewTime == 0)
            return;

        float ratio = (Time.time - _viewTime) / _lifeTime;
        Vector3 tempPos = transform.localPosition;
        tempPos.z = _endPos.z + 1 * ratio;

        transform.localPosition = tempPos;

        // At the end the callback runs before the last color and position are applied.
        if (ratio >= 1)
        {
            _viewTime = 0;
            _OnObjDestroy( gameObject );
        }

        // Alpha falls from 1 to 0.5, not to 0; at half the lifetime alpha is 0.75 and the toast
        // has risen 50 units.
        GetComponent<tk2dSlicedSprite>().color = new Color( 1, 1, 1, (1 - 0.5f* ratio));
        _text.color = new Color( 1, 1, 1, (1 - 0.5f * ratio) );
        transform.localPosition = Vector3.Lerp( _startPos, _endPos, ratio);
    }
}
