/*
 * Declares a scene type that adds nothing to BaseScene.
 */
using UnityEngine;

public class ManagerScene : BaseScene 
{

}
