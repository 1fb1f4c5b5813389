// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialised an ad is ready; a shown ad plays to its
// end and reports Finished on the next frame.
using System;
using Plugins;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool _initialized;

		internal static void Clear() { _initialized = false; }

		public static void Initialize(string gameId)
		{
			JavaBridge.Begin();
			_initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			JavaBridge.Begin();
			return _initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			JavaBridge.Begin();
			ShowResult result = _initialized ? ShowResult.Finished : ShowResult.Failed;
			JavaBridge.Post(() => options.resultCallback?.Invoke(result));
		}
	}
}
