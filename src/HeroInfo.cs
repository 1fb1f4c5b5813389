using UnityEngine;

/// <summary>
/// Per-hero state; counts, levels and the patrol timer are kept in EncodeInt and EncodeFloat rather
/// than raw numbers.
/// </summary>
public class HeroInfo
{
    public EncodeInt index; //초기 : 0 나머지 : 1~en 인덱스가 0보다 크면 획득한 상태
    public EncodeInt cardNum; //추가 및 다른영웅이 2개이상 있을때 1씩 추가
    public EncodeInt level;   //카드가 존재할때만 존재가능함 기본 1
    public EncodeInt medalNum;
    public EncodeInt skillLevel; //init 하였을때 skillLevel+1 만큼 기본 1
    public string injuryTime;     //부상당한 시간
    public EncodeFloat patrolTime;   //순찰 남은시간
    public CITY_TYPE patrolCity;  //순찰 지역 display를 위한 목적
    public PATROL_TYPE patrolType; //순찰 타입
    public NEW_STATE_TYPE newState; ///0 기본 1 부상 2 순찰
}
