// Stand-in for the phone plugins' Java side, its bridge part: registers the C# stand-ins under the Java class
// names the game uses, and carries their answers back as UnitySendMessage does, on the next frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Plugins
{
	public static class JavaBridge
	{
		static List<Action> _queue = new List<Action>();
		static Carrier _carrier;
		static event Action Restart;

#pragma warning disable CA2255 // the stand-ins register themselves when the Stubs assembly is first touched
		[ModuleInitializer]
		internal static void Register()
		{
			AndroidJavaClass.Registry["com.evmeza.lib.billing.BillingManager"] = new BillingManager();
			AndroidJavaClass.Registry["com.evmeza.lib.gamecenter.GoogleGamesManager"] = new GoogleGamesManager();
			AndroidJavaClass.Registry["com.evmeza.lib.vungle.VungleManager"] = new VungleManager();
			AndroidJavaClass.Registry["com.evmeza.lib.system.SystemManager"] = new SystemManager();
			Restart += BillingManager.Clear;
			Restart += GoogleGamesManager.Clear;
			Restart += VungleManager.Clear;
			Restart += Advertisement.Clear;
		}
#pragma warning restore CA2255

		// Engine.Reset destroys the carrier: the first call after it starts the plugins afresh, as a new run of the app.
		internal static void Begin()
		{
			if (_carrier != null) return;
			_queue.Clear();
			Restart();
			GameObject go = new GameObject("JavaBridge");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_carrier = go.AddComponent<Carrier>();
		}

		internal static void Post(Action answer)
		{
			Begin();
			_queue.Add(answer);
		}

		// UnitySendMessage: reaches the object of that name if it is active when the answer is delivered.
		internal static void Send(string objName, string method, string arg)
		{
			Post(() =>
			{
				GameObject go = objName == null ? null : GameObject.Find(objName);
				if (go != null) go.SendMessage(method, arg);
			});
		}

		class Carrier : MonoBehaviour
		{
			// Delivers what was posted before its turn in this frame; what the answers post waits for the next frame.
			void Update()
			{
				List<Action> due = _queue;
				_queue = new List<Action>();
				foreach (Action answer in due)
				{
					try { answer(); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
		}
	}
}
