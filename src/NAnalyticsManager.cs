/*
 * Wraps the Google Analytics component behind a scene-found singleton, so other code can start and
 * stop sessions and log screens, purchases and events. Each method builds one hit with the
 * matching builder and passes it to `googleAnalytics`.
 */
using UnityEngine;

public class NAnalyticsManager : MonoBehaviour {
    public GoogleAnalyticsV3 googleAnalytics;

    private static NAnalyticsManager instance = null;
    /// <summary>
    /// 싱글톤에 접근하기 위한 프로퍼티
    /// </summary>
    public static NAnalyticsManager Instance
    {
        get
        {
            // The first access searches the scene and caches the result; if no instance exists, it
            // logs an error and returns null, so callers that chain a method call on the result
            // would throw.
            if(instance == null)
            {
                instance = FindObjectOfType<NAnalyticsManager>();
                if(instance == null) {
                    Debug.LogError("Nothing"+instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public void StartSession() {
        // `googleAnalytics` must be assigned before use; nothing here sets it.
        googleAnalytics.StartSession();
    }

    public void StopSession() {
        googleAnalytics.StopSession();
    }

    public void SetScreen(string title) {
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName(title));
    }

    public void BuyItem(string transactionid, string name, string sku, string category, double price, int quantity, string currencyCode) {
        // One purchased item is logged as an item hit carrying the transaction ID, the SKU, the
        // price, the quantity and the currency.
        googleAnalytics.LogItem(
            new ItemHitBuilder()
            .SetTransactionID(transactionid)
            .SetName(name)
            .SetSKU(sku)
            .SetCategory(category)
            .SetPrice(price)
            .SetQuantity(quantity)
            .SetCurrencyCode(currencyCode));
    }

    public void Event(string category, string action)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action));
    }

    public void Event(string category, string action, string label, int value)
    {
        // This overload adds a label and an integer value to the same event hit.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventLabel(label).SetEventValue(value));
    }
}
