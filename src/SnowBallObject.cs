/*
 * Snowball skill: a storage of 4 snowballs, each returned on destroy. Each cast takes one and sets
 * it up from the hero.
 */
using UnityEngine;

public class SnowBallObject : SkillObject
{
    private Storage<SnowBall> _snowBallStorage = new Storage<SnowBall>();

    public override void Init()
    {
        // OnSnowBallInit gives each snowball OnSnowBallDestroy, which stores it back in the
        // storage.
        _snowBallStorage.Init(_prefab, 4, OnSnowBallInit);
    }

    private void OnSnowBallInit(SnowBall snowBall)
    {
        snowBall.Init(OnSnowBallDestroy);
    }

    private void OnSnowBallDestroy(GameObject obj)
    {
        SnowBall snowBall = obj.GetComponent<SnowBall>();
        _snowBallStorage.Store(snowBall);
    }

    public override void Release()
    {
        _snowBallStorage.Clear();
    }

    public override void Generate(Unit hero)
    {
        SnowBall snowBall = _snowBallStorage.Get();
        // The snowball starts at the hero's position, with z 0.01 closer to the camera.
        snowBall.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
        snowBall.SetInfo(hero);
    }
}
