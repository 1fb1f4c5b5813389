/*
 * Pools Poison clouds. Init fills storage with four and gives each a destroy callback that stores
 * it again. Generate takes a cloud, places it just by the hero and starts it from the hero's
 * values.
 */
using UnityEngine;

public class PoisonObject : SkillObject 
{
	Storage<Poison> _poisonStorage = new Storage<Poison>();
	
	public override void Init ()
	{
		_poisonStorage.Init (_prefab, 4, OnPoisonInit);
	}

    void OnPoisonInit(Poison poison)
	{
		poison.Init (OnPoisonDestroy);
	}

	void OnPoisonDestroy(GameObject obj)
	{
		Poison poison = obj.GetComponent<Poison>();
		_poisonStorage.Store(poison);
	}

	public override void Release ()
	{
		_poisonStorage.Clear();	
	}
	
	public override void Generate (Unit hero)
	{
		Poison poison = _poisonStorage.Get();
        poison.transform.localPosition = hero.transform.localPosition + new Vector3(0f, 0f, -0.01f);
        poison.SetInfo(hero);
	}
}
