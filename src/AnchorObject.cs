/*
 * Pools Anchor projectiles. Init fills a Storage of four from the prefab, and each anchor gets a
 * destroy callback that returns it to storage. Generate takes one, places it at the hero and
 * starts it.
 */
using UnityEngine;

public class AnchorObject : SkillObject 
{
	Storage<Anchor> _anchorStorage = new Storage<Anchor>();
	
	public override void Init ()
	{
		_anchorStorage.Init (_prefab, 4, OnAnchorInit);
	}

	void OnAnchorInit(Anchor anchor)
	{
		anchor.Init (OnAnchorDestroy);
	}

	void OnAnchorDestroy(GameObject obj)
	{
		Anchor anchor = obj.GetComponent<Anchor>();
		_anchorStorage.Store(anchor);
	}

	public override void Release ()
	{
		_anchorStorage.Clear();	
	}
	
	public override void Generate (Unit hero)
	{
		Anchor anchor = _anchorStorage.Get();
		// The z is offset 0.01 below the hero's.
		anchor.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
		anchor.SetInfo(hero);
	}
}
