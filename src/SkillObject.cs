/*
 * Base for skill spawners, with empty virtual Init, Generate and Release for subclasses to
 * override.
 */
using UnityEngine;

public class SkillObject : MonoBehaviour
{
    public GameObject _prefab;

    public virtual void Init()
    {

    }

    public virtual void Generate(Unit hero)
    {

    }

    public virtual void Release()
    {

    }
}
