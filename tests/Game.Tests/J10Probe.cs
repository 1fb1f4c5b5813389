using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class J10Probe
{
	readonly ITestOutputHelper _out;
	public J10Probe(ITestOutputHelper o) { _out = o; }
	[Fact]
	public void Probe()
	{
		TestGame.Reset();
		TestGame.Open("Load");
		Engine.Run(1f);
		UserInfo.I._tutorialState = TUTORIAL_STATE.OVER;
		TestGame.Open("Home");
		Engine.Run(1f);
		var b = Object.FindObjectOfType<BattleScene>();
		Engine.Frame(() => b.gameObject.SendMessage("OnSettingPopup", 0));
		foreach (var s in Object.FindObjectsOfType<SettingButton>())
			_out.WriteLine(s.GetComponent<tk2dButton>().messageIndex + " " + s.transform.position + " parent " + s.transform.parent.name + " " + s.transform.parent.position);
		var sp = Object.FindObjectOfType<SettingPopup>();
		Input.SetMouse(new Vector3(165, 732, 0), true);
		Engine.Frame();
		RaycastHit hit;
		Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000);
		_out.WriteLine("hit " + hit.collider?.name + " " + hit.collider?.transform.position);
		Input.SetMouse(new Vector3(165, 732, 0), false);
		Engine.Frame();
		_out.WriteLine("lang active " + sp._languagePopup.gameObject.activeSelf + " errors " + string.Join(",", Debug.Errors));
		_out.WriteLine("popup " + sp.transform.position + " maker " + sp._makerPopup.transform.position + " lang " + sp._languagePopup.transform.position+ " langprefab parent " + sp._languagePopup._buttonPrefab.transform.parent.name);
	}
}
