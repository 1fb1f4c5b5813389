/*
 * Once shown, a cheese sprite walks through the cheese waypoints from PointManager in the reverse
 * direction. Each segment takes one second of game time, a step sound plays every second, and the
 * object deactivates itself after the last point.
 */
using UnityEngine;

public class Cheese : MonoBehaviour
{
  private const float cheeseLifeTime = 9f;

  private float _curHitTime = 0;
  private float _curTime = 0;
  private float _soundTime = 0;

  private bool _isMove = false;
  private Vector3 _startPos;
  private Vector3 _targetPos;

  private int _pointIndex = 0;
  private DIRECTION_TYPE _directionType = DIRECTION_TYPE.FOWARD;

  public void Show()
  {
    gameObject.SetActive(true);
    transform.localScale = new Vector3(2, 2, 1);

    _directionType = DIRECTION_TYPE.REVERSE;

    if (_directionType == DIRECTION_TYPE.FOWARD)
      GetComponent<tk2dSprite>().scale = new Vector3(-1, 1, 1);
    else
      GetComponent<tk2dSprite>().scale = new Vector3(1, 1, 1);

    GetComponent<tk2dSpriteAnimator>().Play("cheese");

    _curTime = GameTimeMgr.I.time;
    _pointIndex = 0;

    // Starts at point 0 and aims at point 1. From here on, _pointIndex names the current target
    // point.
    _startPos = transform.position = PointManager.I.GetCheesePos(_directionType, _pointIndex);
    _targetPos = PointManager.I.GetCheesePos(_directionType, _pointIndex + 1);
    _pointIndex++;
    _isMove = true;

    _soundTime = GameTimeMgr.I.time;
  }

  void Update()
  {
    if (_isMove == false)
      return;

    // The seconds elapsed since the segment began double as the lerp fraction, so each segment
    // lasts one second whatever its length.
    float progress = GameTimeMgr.I.time - _curTime;

    if (progress >= 1)
    {
      progress = 1;
      _startPos = transform.localPosition = _targetPos;
      _pointIndex++;

      // With N points the last target is N-1, and reaching it hides the object instead of moving
      // on.
      if (_pointIndex >= PointManager.I.GetCheesePointCount())
      {
        _isMove = false;
        gameObject.SetActive(false);
        return;
      }

      _targetPos = PointManager.I.GetCheesePos(_directionType, _pointIndex);

      _curTime = GameTimeMgr.I.time;
    }
    else
    {
      transform.localPosition = Vector3.Lerp(_startPos, _targetPos, progress);

      if (GameTimeMgr.I.time - _soundTime >= 1)
      {
        _soundTime = GameTimeMgr.I.time;
        SfxAudio.I.Play(26);
      }
    }
  }

  /// <summary>
  /// Plays sound 27 and the default clip of the legacy Animation component.
  /// </summary>
  public void PlayHitAni()
  {
    SfxAudio.I.Play(27);
    GetComponent<Animation>().Play();
  }
}
