/*
 * Plays a sprite clip and its Animation on the child named EffectSprite, parents itself to a user,
 * and after a lifetime measured on GameTimeMgr time hands its GameObject to the owner's destroy
 * callback. Init must run before Play, and Play before CheckEffect or GetClipTime.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    tk2dSpriteAnimator _animator;
    Animation _animation;

    ObjectDestroyDelegate _OnObjDestroy;

    float _curTime;
    float _lifeTime;
    Base _user;

    public void Init(ObjectDestroyDelegate OnObjDestroy)
    {
        GameObject effectSpriteObj = transform.FindChild("EffectSprite").gameObject;

        _animator = effectSpriteObj.GetComponent<tk2dSpriteAnimator>();
        _animation = effectSpriteObj.GetComponent<Animation>();
        _OnObjDestroy = OnObjDestroy;
    }

    public void Play(Base user, Vector3 pos, string clipName, float lifeTime)
    {
        _user = user;
        transform.parent = user.transform;
        transform.localPosition = new Vector3(0, 0, -3) + pos;

        _animator.Stop();
        _animator.Play(clipName);

        _animation.Play();
        // A lifeTime of 0 means one pass of the clip: 12 frames at 24 fps gives 0.5 seconds.
        _lifeTime = lifeTime == 0 ? _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps : lifeTime;
        SetCurTime();
    }

    public float GetClipTime()
    {
        return _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps;
    }

    public void SetCurTime()
    {
        _curTime = GameTimeMgr.I.time;
    }

    void Update()
    {
        // A zero lifetime marks the effect idle, so Update does nothing until the next Play.
        if(_lifeTime == 0)
        {
            return;
        }

        if(GameTimeMgr.I.time - _curTime >= _lifeTime)
        {
            HideEffect();
        }
    }

    public void HideEffect()
    {
        _OnObjDestroy(gameObject);
        // Zeroing the lifetime stops Update from calling the destroy callback again on later
        // frames.
        _lifeTime = 0;
    }

    public bool CheckEffect(Base user, STATE_TYPE type)
    {
        // Matches only when the same user is playing the clip named after the state, lowercased,
        // with "_effect" appended.
        if(user == _user && type.ToString().ToLower() + "_effect" == _animator.CurrentClip.name)
        {
            return true;
        }

        return false;
    }
}
