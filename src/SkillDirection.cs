/*
 * Plays the skill cut-in. It shows the backdrop at the user, mirrors the hero sprite by line,
 * plays the hero's skill clip and the circle animation, and speeds the name animation to end with
 * the skill clip.
 */
using UnityEngine;

public class SkillDirection : MonoBehaviour
{
    public GameObject bgObj;
    public GameObject maskObj;
    public tk2dSpriteAnimator _heroAnimator;
    public Animation _nameAnimation;
    public Animation _circelAnimation;
    public ImageString _imageString;
    private bool _isActive;

    public void SetInfo(Unit user)
    {
        _isActive = true;
        bgObj.SetActive(true);
        maskObj.SetActive(true);
        bgObj.transform.localPosition = new Vector3(user.transform.localPosition.x, user.transform.localPosition.y, 0f);
        int index = user.GetValue(BASE_VALUE_TYPE.OBJECT_INDEX);
        int line = user.GetValue(BASE_VALUE_TYPE.LINE);
        
        if(line == 0 || line == 1)
            _heroAnimator.GetComponent<tk2dSprite>().scale = new Vector3(-2.26f, 2.26f, 1f);
        else
            _heroAnimator.GetComponent<tk2dSprite>().scale = new Vector3(2.26f, 2.26f, 1f);
        
        _heroAnimator.Stop();
        _heroAnimator.Play(((HERO_TYPE)index).ToString().ToLower() + "_skill");
        _imageString.SetValue(TextInfo.I.GetText(TEXT.SKILL_NAME_0 + index).ToLower());
        _circelAnimation.Stop();
        _circelAnimation.Play();

        // Clip length in seconds is frames divided by fps. For example, 24 frames at 12 fps last 2
        // s, so a 1 s name animation plays at speed 0.5.
        float clipTime = (_heroAnimator.CurrentClip.frames.Length / _heroAnimator.CurrentClip.fps);
        float speed = _nameAnimation.clip.length / clipTime;
        _nameAnimation["SkillName"].speed = speed;
        _nameAnimation.Stop();
        _nameAnimation.Play();
    }

    public void Hide()
    {
        _isActive = false;
        bgObj.SetActive(false);
        maskObj.SetActive(false);
    }

    public bool IsActive()
    {
        return _isActive;
    }
}
