/*
 * Animates a dropped gold coin. It arcs sideways and falls, pauses, then flies to a fixed UI
 * point, plays a sound and reports itself through its destroy delegate. Show randomises direction,
 * fall height and horizontal speed, and starts the DOWN phase. Update calls all three phase
 * methods each frame, and only the one matching the current state acts. Init must have stored the
 * delegate before the coin finishes its flight.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    private const float _waitTime = 0.5f;
    private const float _upTime = 1f;

    private ObjectDestroyDelegate _OnObjDestroy;

    private float _curTime;
    private bool _isShow;
    private Vector3 _uiPos = new Vector3(-330f, 585f, -1f);
    private Vector3 _startPos;
    private int _dir;

    /// <summary>
    /// Phases run DOWN, WAIT, then UP, and NONE marks a finished coin.
    /// </summary>
    private enum GOLD_STATE { NONE = -1, DOWN, WAIT, UP }
    private GOLD_STATE _goldState;

    private float _xSpeed;
    private float _accel;
    private float _speed;
    private float _height;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        _OnObjDestroy = OnObjDestroy;
    }
    public void Show(Vector3 pos)
    {
        pos.z = -5f;
        _dir = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
        transform.position = _startPos = pos;
        GetComponent<tk2dSpriteAnimator>().Play("gold");
        _isShow = true;
        _goldState = GOLD_STATE.DOWN;
        // Example: _height 4 gives a starting upward speed of 14 per frame, reduced by 1 each
        // frame, and the fall ends 8 units below the start. The integer Range gives heights 0 to
        // 9, and _xSpeed ranges from 0 to 1.9.
        _height = UnityEngine.Random.Range(0, 10);
        _speed = 10f + _height;
        _accel = -1f;
        _xSpeed = UnityEngine.Random.Range(0, 20) / 10f;
    }
    private void Update ()
    {
        if (_isShow == false)
            return;

        MoveDown();
        Wait();
        MoveUp();
    }
    private void Wait()
    {
        if (_goldState != GOLD_STATE.WAIT)
            return;

        if (Time.time - _curTime >= _waitTime)
        {
            _goldState = GOLD_STATE.UP;
            _curTime = Time.time;
            _startPos = transform.position;
        }
    }
    private void MoveDown()
    {
        if (_goldState != GOLD_STATE.DOWN)
            return;

        Vector3 pos = transform.position;
        // Movement is applied per frame and not scaled by deltaTime.
        pos.x += _dir * _xSpeed;
        pos.y += _speed;
        _speed += _accel;
        transform.position = pos;

        // y rises while _speed is positive, then falls until it drops 2 × _height below the start
        // position.
        if (transform.position.y <= _startPos.y - _height * 2f)
        {
            _curTime = Time.time;
            _goldState = GOLD_STATE.WAIT;
        }
    }
    private void MoveUp()
    {
        if (_goldState != GOLD_STATE.UP)
            return;

        // The coin moves linearly from where the wait ended to _uiPos over one second.
        float percent = (Time.time - _curTime) / _upTime;
        if (percent >= 1f)
        {
            percent = 1f;
            // Reset clears _isShow so Update stops. The Lerp below still runs at percent 1, so the
            // coin ends exactly on _uiPos.
            Reset();

            SfxAudio.I.Play(20);
            _OnObjDestroy(gameObject);
        }
        transform.position = Vector3.Lerp(_startPos, _uiPos, percent);
    }
    private void Reset()
    {
        _goldState = GOLD_STATE.NONE;
        _curTime = 0f;
        _isShow = false;
    }
}
