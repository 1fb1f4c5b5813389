// Stand-in for the Google Analytics v3 plugin (GoogleAnalyticsV3 and its hit builders): records each hit it is given.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>
	/// Hits are only kept in this list and never sent, unlike the Google Analytics plugin, which
	/// dispatches them to the service.
	/// </summary>
	public readonly List<string> Hits = new List<string>();

	public void StartSession() { Hits.Add("session start"); }
	public void StopSession() { Hits.Add("session stop"); }
	public void LogScreen(AppViewHitBuilder hit) { Hits.Add("screen: " + hit._screenName); }

	public void LogEvent(EventHitBuilder hit)
	{
		Hits.Add("event: " + hit._category + ", " + hit._action + (hit._label == null ? "" : ", " + hit._label + ", " + hit._value));
	}

	public void LogItem(ItemHitBuilder hit)
	{
		Hits.Add("item: " + string.Join(", ", hit._transactionId, hit._name, hit._sku, hit._category, hit._price, hit._quantity, hit._currencyCode));
	}
}

public class AppViewHitBuilder
{
	internal string _screenName;
	public AppViewHitBuilder SetScreenName(string screenName) { _screenName = screenName; return this; }
}

public class EventHitBuilder
{
	internal string _category, _action, _label;
	internal long _value;
	public EventHitBuilder SetEventCategory(string category) { _category = category; return this; }
	public EventHitBuilder SetEventAction(string action) { _action = action; return this; }
	public EventHitBuilder SetEventLabel(string label) { _label = label; return this; }
	public EventHitBuilder SetEventValue(long value) { _value = value; return this; }
}

public class ItemHitBuilder
{
	internal string _transactionId, _name, _sku, _category, _currencyCode;
	internal double _price;
	internal long _quantity;
	public ItemHitBuilder SetTransactionID(string id) { _transactionId = id; return this; }
	public ItemHitBuilder SetName(string name) { _name = name; return this; }
	public ItemHitBuilder SetSKU(string sku) { _sku = sku; return this; }
	public ItemHitBuilder SetCategory(string category) { _category = category; return this; }
	public ItemHitBuilder SetPrice(double price) { _price = price; return this; }
	public ItemHitBuilder SetQuantity(long quantity) { _quantity = quantity; return this; }
	public ItemHitBuilder SetCurrencyCode(string code) { _currencyCode = code; return this; }
}
