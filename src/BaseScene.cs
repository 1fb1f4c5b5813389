using UnityEngine;

/// <summary>
/// Base for scenes driven by the home screen, which hands over its delegate through Init.
/// </summary>
public class BaseScene : MonoBehaviour
{
    //전역 델리게이트
    protected HomeDelegate _homeDelegate;

    //초기화
    public void Init(HomeDelegate homeDelegate)
    {
        _homeDelegate = homeDelegate;
    }
    
    //인덱스 설정
    virtual public void OnChange(int index = 0)
    {
        
    }
    
    //씬 데이터 새로고침
    virtual public void OnRefresh()
    {
        
    }

    //씬 해제
    virtual public void OnRelease()
    {
        
    }
}
