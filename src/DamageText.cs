/*
 * Shows a floating number over a hit: View places it, picks an image set, scale and digit width by
 * damage type, and sets the text. Update then raises it over viewTime and hands the object to the
 * destroy callback given in Init. Init must run before View, because View writes to the cached
 * ImageString.
 */
using UnityEngine;

public class DamageText : MonoBehaviour 
{
    const float height = 40f;
    const float viewTime = 0.5f;

    private ImageString _imageString;
    private ObjectDestroyDelegate _OnObjDestroy;

    private Vector3 _startPos;
    private float _startTime = 0f;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _imageString = GetComponent<ImageString>();
        _OnObjDestroy = OnObjDestroy;
    }

    public void View(int damage, Vector3 pos, int attribute, DAMAGE_TYPE type)
    {
        // Starts 20 units above pos and 5 lower on z; Update measures all movement from this
        // _startPos.
        transform.position = _startPos = pos + new Vector3(0f, 20f, -5f);
        _startTime = Time.time;

        ATTRIBUTE_TYPE atType = (ATTRIBUTE_TYPE)attribute;
        _imageString._imageName = atType.ToString().ToLower() + "_";

        string damageStr;
        if (type == DAMAGE_TYPE.NORMAL)
        {
            _imageString._scale = 1.5f;
            _imageString._width = 3;
            damageStr = "-" + damage;
        }
        else if(type == DAMAGE_TYPE.DECREASE)
        {
            _imageString._scale = 1f;
            _imageString._width = 2;
            damageStr = "-" + damage;
        }
        else if(type == DAMAGE_TYPE.INCREASE)
        {
            _imageString._scale = 2f;
            _imageString._width = 4;
            damageStr = "-" + damage;
        }
        else
        {
            // Any type other than normal, decrease or increase is drawn as a heal with a plus
            // sign.
            _imageString._imageName = "heal_";
            _imageString._scale = 1.2f;
            _imageString._width = 4;
            damageStr = "+" + damage;
        }
        _imageString.SetValue(damageStr);
    }

    void Update()
    {
        // A zero _startTime marks the text as idle, so nothing moves before View or after the rise
        // finishes.
        if (_startTime == 0f)
            return;

        // viewValue runs from 0 to 1 over viewTime; e.g. 0.25 s after View it is 0.5, which lifts
        // the text 20 of its 40 units.
        float viewValue = (Time.time - _startTime) / viewTime;
        if(viewValue >= 1f)
        {
            // Clearing the start time before the callback makes it fire once. Clamping viewValue
            // makes the last frame sit exactly at full height.
            _startTime = 0f;
            _OnObjDestroy(gameObject);
            viewValue = 1f;
        }
        transform.position = _startPos + new Vector3(0f, height * viewValue, 0.1f * viewValue);
            
    }
}
