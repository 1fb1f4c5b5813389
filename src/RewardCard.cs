/*
 * Moves reward cards across the screen and flips them to reveal a reward. CardMove holds the start
 * and end position and scale; StrightMove interpolates both in a straight line, and CurveMove
 * sweeps the position along an arc around a centre pushed sideways. RewardCard must get Init
 * first, because Init caches the sprite animator that SetCardType and ViewReward use. SetInfo
 * picks the movement and stamps the start time; Update then advances the card every frame until
 * progress reaches 1 and reports its index through the OnEnd callback. SetRewardInfo starts a
 * coroutine, delayed by the card's index, that flips the card and fills in the reward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class CardMove
{
	protected Vector3 _startPos;
	protected Vector3 _endPos;
	protected Vector3 _startScale;
	protected Vector3 _endScale;
	/// <summary>
	/// Read only by CurveMove; StrightMove takes its z from the interpolated positions.
	/// </summary>
	protected float _zDepth;

	public abstract void Move(GameObject obj, float progress);

	public CardMove(Vector3 startPos, Vector3 endPos, Vector3 startScale, Vector3 endScale)
	{
		_startPos = startPos;
		_endPos = endPos;
		_startScale = startScale;
		_endScale = endScale;
	}

	public void SetDepth(float zDepth)
	{
		_zDepth = zDepth;
	}
}

public class StrightMove : CardMove
{
	public StrightMove(Vector3 startPos, Vector3 endPos, Vector3 startScale, Vector3 endScale)
		: base(startPos, endPos, startScale, endScale)
	{
	}

	public override void Move(GameObject obj, float progress)
	{
		// Negative progress is the waiting period, so the card stays where it is.
		if (progress < 0)
		{
			return;
		}

		Vector3 pos = Vector3.Lerp(_startPos, _endPos, progress);
		obj.transform.position = pos;

		Vector3 scale = Vector3.Lerp(_startScale, _endScale, progress);
		obj.GetComponent<tk2dSprite>().scale = scale;
	}
}

public class CurveMove : CardMove
{
	Vector3 _correction;
	int _dir;

	/// <summary>
	/// Random.Range with an int upper bound of 2 returns 0 or 1, so _dir is 1 or -1 and the arc
	/// bends to a random side.
	/// </summary>
	public CurveMove(Vector3 startPos, Vector3 endPos, Vector3 startScale, Vector3 endScale)
		: base(startPos, endPos, startScale, endScale)
	{
		//0왼쪽 1오른쪽
		_dir = Random.Range(0, 2) == 0 ? 1 : -1;

		//앞으로 가는 방향 (양수가 흰색카드가 출력되는 방향)
		_correction = new Vector3(1000, 0, 0) * _dir;
	}

	public override void Move(GameObject obj, float progress)
	{
		if (progress < 0)
		{
			return;
		}


		Vector3 center = (_startPos + _endPos) * 0.5f;			//(시작,끝) 가운데 
		Vector3 startPos = _startPos - new Vector3(10, 0, 0) * _dir;	//시작 점 보정
		// Moving the centre 1000 units along x bends the path into a wide arc, and _dir picks
		// which side the arc bulges toward.
		center -= _correction;									//시작과 끝이 이루는 각도 결정?


		Vector3 startRelCenter = startPos - center;
		Vector3 endRelCenter = _endPos - center;

		// Slerp of the vectors relative to the centre blends both direction and length, so the
		// card follows a curve instead of a line; z is then forced to _zDepth.
		Vector3 retPos = Vector3.Slerp(startRelCenter, endRelCenter, progress);
		retPos += center;
		retPos.z = _zDepth;
		obj.transform.position = retPos;

		Vector3 retScale = Vector3.Lerp(_startScale, _endScale, progress);
		obj.GetComponent<tk2dSprite>().scale = retScale;

	}
}



public class RewardCard : MonoBehaviour
{
	// 카드
	public Animation _openAnimation;

	// 보상
	public tk2dSprite _iconSprite;
	public HeroRostrum _heroRostrum;
	public TextMesh _nameText;
	public Text _rewardText;

	tk2dSpriteAnimator _animator;
	IndexedDelegateHandler _OnEnd;//끝났을때


	CardMove _cardMove;
	tk2dSprite _multipleSprite;

	/// <summary>
	/// Sets both the reveal delay and the value passed to OnEnd.
	/// </summary>
	int _index;
	bool _isMove;
	float _startTime;
	float _moveTime;
	float _waitTime;
	CARD_TYPE _cardType;

	// 초기 셋팅
	public void Init(IndexedDelegateHandler OnEnd, int index)
	{
		_OnEnd = OnEnd;
		_index = index;

		_animator = GetComponent<tk2dSpriteAnimator>();
	}

	// 이동 셋팅
	public void SetInfo(Vector3 startPos, Vector3 endPos, Vector3 startScale, Vector3 endScale, CARD_MOVE_TYPE cardMoveType, float moveTime, float waitTime = 0)
	{
		// The card is placed at its start right away, so it waits there during waitTime.
		transform.position = startPos;

		if (cardMoveType == CARD_MOVE_TYPE.STRAIGHT)
		{
			_cardMove = new StrightMove(startPos, endPos, startScale, endScale);
		}
		else
		{
			_cardMove = new CurveMove(startPos, endPos, startScale, endScale);
		}

		_moveTime = moveTime;
		_waitTime = waitTime;
		_startTime = Time.time;

		_isMove = true;
	}

	public void SetCardType(CARD_TYPE type)
	{
		_nameText.gameObject.SetActive(false);
		_rewardText.gameObject.SetActive(false);
		_rewardText.color = Color.white;
		_iconSprite.gameObject.SetActive(false);
		_heroRostrum.gameObject.SetActive(false);

		_cardType = type;

		_openAnimation.gameObject.SetActive(false);

		_animator.Stop();

		// The back sprite name is the lowercase card type followed by "_back".
		GetComponent<tk2dSprite>().SetSprite(type.ToString().ToLower() + "_back");
	}


	public CARD_TYPE GetCardType()
	{
		return _cardType;
	}

	public void SetRewardInfo(REWARD_TYPE rewardType, int num, int index = 0, PATROL_TYPE patrolType = PATROL_TYPE.NORMAL)
	{
		// index is a hero index for HERO rewards and a medal number for MEDAL rewards.
		StartCoroutine(ViewReward(rewardType, num, index));
	}

	IEnumerator ViewReward(REWARD_TYPE rewardType, int num, int index)
	{
		//자기 차례 오기를 기다림
		//Rotation Anim 도는 시간 체크
		//  반 돌면 보상 셋
		//  다 돌면 열리는 Anim
		yield return new WaitForSeconds(_index * 0.2f);

		// Each card first waited _index * 0.2 seconds, so card 3 starts 0.6 seconds after card 0.
		_animator.Stop();
		_animator.Play(_cardType.ToString().ToLower() + "_rotation");
		// Clip length in seconds: 12 frames at 24 fps gives 0.5, so the flip sound plays at 0.25
		// seconds.
		float animationDelay = _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps;

		yield return new WaitForSeconds(animationDelay * 0.5f);
		SfxAudio.I.Play(15);

		// 골드 카드가 오픈될 때 특별한 사운드
		if (_cardType == CARD_TYPE.CARD_GOLD)
		{
			SfxAudio.I.Play(30);
		}


		// The reward appears only once the full rotation has played.
		yield return new WaitForSeconds(animationDelay * 0.5f);

		_nameText.gameObject.SetActive(true);
		_rewardText.gameObject.SetActive(true);

		if (rewardType == REWARD_TYPE.HERO)
		{
			// The hero's name text id is the first hero's id offset by index.
			TextManager.I.SetText(_nameText, TEXT.HERO_NAME_1001 + index);
			_heroRostrum.gameObject.SetActive(true);
			_heroRostrum.SetInfo(index);
		}
		else if (rewardType == REWARD_TYPE.MEDAL)
		{
			TextManager.I.SetText(_nameText, 335);
			_iconSprite.SetSprite("icon_medal_" + index);
			_iconSprite.gameObject.SetActive(true);
		}
		else
		{
			TextManager.I.SetText(_nameText, GetRewardTextIndex(rewardType));

			if (rewardType == REWARD_TYPE.POTION)
			{
				_iconSprite.scale = new Vector3(0.8f, 0.8f, 1);
			}
			else
			{
				_iconSprite.scale = new Vector3(1.3f, 1.3f, 1);
			}

			_iconSprite.SetSprite("icon_" + rewardType.ToString().ToLower());
			_iconSprite.gameObject.SetActive(true);
		}


		TextManager.I.SetText(_rewardText, "x" + num);
		_openAnimation.gameObject.SetActive(true);
		_openAnimation.Play();
	}

	int GetRewardTextIndex(REWARD_TYPE rewardType)
	{
		switch (rewardType)
		{
			case REWARD_TYPE.GOLD:
				return TEXT.GOLD;
			case REWARD_TYPE.POTION:
				return 904;
			case REWARD_TYPE.RUBY:
				return 905;
			case REWARD_TYPE.CHIP:
				return 26;
			case REWARD_TYPE.TICKET:
				return 219;

		}
		// Returns -1 for types without a case here; HERO and MEDAL never reach this, because
		// ViewReward handles them earlier.
		return -1;
	}

	void Update()
	{
		Move();
	}

	void Move()
	{
		if (!_isMove)
		{
			return;
		}

		// Example: a waitTime of 0.5 and a moveTime of 1, 1 second after SetInfo, gives progress
		// 0.5.
		float progress = (Time.time - _startTime - _waitTime) / _moveTime;

		//대기시간일 경우만 리턴 
		if (progress < 0)
		{
			return;
		}

		// 카드 깊이
		_cardMove.SetDepth(-6);


		// Depth is -6 while moving and -5 on the final frame. Clearing _isMove makes OnEnd fire
		// only once, and progress is clamped so the card lands exactly on its end position.
		if (progress >= 1.0f)
		{
			_cardMove.SetDepth(-5);

			_isMove = false;
			progress = 1.0f;

			if (_OnEnd != null)
			{
				_OnEnd(_index);
			}
		}

		_cardMove.Move(gameObject, progress);
	}

	public bool CheckMoving()
	{
		return _isMove;
	}
}
