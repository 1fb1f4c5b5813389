// Stand-in for the Java billing plugin (com.evmeza.lib.billing.BillingManager): answers unpaid, unless a
// test opened the store with OpenStore.
using System;
using System.Collections.Generic;

namespace Plugins
{
	public class BillingManager
	{
		static string _objName;
		static bool _init;
		static Dictionary<string, string> _store;

		internal static void Clear()
		{
			_objName = null;
			_init = false;
			_store = null;
		}

		// For tests only: until the next Engine.Reset, these products sell and the price list gives their prices.
		public static void OpenStore(Dictionary<string, string> prices)
		{
			JavaBridge.Begin();
			_store = prices;
		}

		public void init(string publicKey, string objName)
		{
			JavaBridge.Begin();
			_objName = objName;
			_init = true;
		}

		public bool isInit()
		{
			JavaBridge.Begin();
			return _init;
		}

		public void BuyItem(string productId)
		{
			JavaBridge.Begin();
			bool paid = _store != null && _store.ContainsKey(productId);
			JavaBridge.Send(_objName, "BuyItemCallback", paid ? "true" : "false");
		}

		// productIds: "id1|id2|". Answers "true|" and a JSON array of {productId, price}, or "false|".
		public void getSkuDataList(string productIds)
		{
			JavaBridge.Begin();
			if (_store == null)
			{
				JavaBridge.Send(_objName, "GetItemListCallback", "false|");
				return;
			}
			List<object> list = new List<object>();
			foreach (string id in productIds.Split('|', StringSplitOptions.RemoveEmptyEntries))
				if (_store.ContainsKey(id))
					list.Add(new Dictionary<string, object> { { "productId", id }, { "price", _store[id] } });
			JavaBridge.Send(_objName, "GetItemListCallback", "true|" + MiniJSON.Json.Serialize(list));
		}
	}
}
