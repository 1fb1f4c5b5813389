// Stand-in for the Java video-ad plugin (com.evmeza.lib.vungle.VungleManager): once initialised an ad is ready,
// and a shown ad starts and plays to its end.
namespace Plugins
{
	public class VungleManager
	{
		static string _objName, _callback;

		internal static void Clear() { _objName = _callback = null; }

		public void init(string appId, string objName, string callback)
		{
			JavaBridge.Begin();
			_objName = objName;
			_callback = callback;
		}

		public bool isPlay()
		{
			JavaBridge.Begin();
			return _objName != null;
		}

		public void showAd()
		{
			JavaBridge.Begin();
			JavaBridge.Send(_objName, _callback, "ONADSTART");
			JavaBridge.Send(_objName, _callback, "ONEND");
		}
	}
}
