/*
 * Sends gameplay events to Unity Analytics, and a few of them to Firebase Analytics as well. The
 * component logs app-open when it starts. The static methods read current values from
 * TCDataMgr.playData or from their arguments, and callers can use them without an instance.
 * InitFirst sends one event with fixed sample values for most of the custom event names.
 * EventNewRes and EventCookLv report to both services. The tutorial methods report only to
 * Firebase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class AnalyticsMgr : MonoBehaviour 
{
    /// <summary>
    /// Used as the ads_zone value in the sample EventShowAds call in InitFirst.
    /// </summary>
    public const string ANL_SURPRISE = "drink";

    /// <summary>
    /// Runs once when the component starts and logs Firebase's predefined app-open event, which no
    /// static method sends.
    /// </summary>
    private void Start()
    {
        // LogEvent - App Opened
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
    }

    /// <summary>
    /// The values here are fixed samples, not play data. It covers every custom event name except
    /// EventGetCustomC, and it also records a sample 2.99 USD transaction.
    /// </summary>
    protected void InitFirst()
    {
        //이벤트 최초 구성
        Analytics.CustomEvent("EventNewDay", new Dictionary<string, object>
            {
                { "cnt_newres", 0 },
                { "lv_cook", 1 }
            });
        Analytics.CustomEvent("EventCookLv", new Dictionary<string, object>
            {
                { "lv_cook", 1 },
                { "cnt_newres", 0 }
            });
        Analytics.CustomEvent("EventNewRes", new Dictionary<string, object>
            {
                { "cnt_newres", 0 }
            });
        Analytics.CustomEvent("EventShowAds", new Dictionary<string, object>
            {
                { "ads_zone", ANL_SURPRISE }
            });    
        Analytics.CustomEvent("EventUseDia", new Dictionary<string, object>
            {
                { "use_name", "shop_gold1" },
                { "use_dia", 30 }
            });
        Analytics.CustomEvent("EventUseCash", new Dictionary<string, object>
            {
                { "use_name", "dia1" }
            });
        Analytics.Transaction("dia1", 2.99M, "USD");
        Analytics.CustomEvent("EventUsePrs", new Dictionary<string, object>
            {
                { "use_name", "prs_hat" },
                { "lv_prs", 1 }
            });
        Analytics.CustomEvent("EventGetCustomP", new Dictionary<string, object>
            {
                { "cnt_custom_p", 12 }
            });
        Analytics.CustomEvent("EventGetCard", new Dictionary<string, object>
            {
                { "type_card", 0 },
                { "num_card", 1 }
            });
    }

    // Using Analytics
    public static void EventNewDay()
    {
        // Both values are read from playData at call time, so call this after they have been
        // updated for the new day.
        Analytics.CustomEvent("EventNewDay", new Dictionary<string, object>
            {
                { "cnt_newres", TCDataMgr.playData.NewResCount },
                { "lv_cook", TCDataMgr.playData.CookLevel }
            });
    }

    public static void EventNewRes()
    {
        Analytics.CustomEvent("EventNewRes", new Dictionary<string, object>
            {
                { "cnt_newres", TCDataMgr.playData.NewResCount }
            });

        // The count is cast to double to use Firebase's double-valued parameter overload. Apart
        // from EventCookLv, no other custom event here reaches Firebase.
        FirebaseAnalytics.LogEvent("EventNewRes", 
        "cnt_newres", (double)TCDataMgr.playData.NewResCount);
    }

    public static void EventCookLv()
    {
        // Only the milestone levels listed below send anything. For example, level 30 logs to both
        // services and level 31 logs nothing. To add a milestone, add a case label.
        switch (TCDataMgr.playData.CookLevel)
        {
            case 1:
            case 2:
            case 5:
            case 10:
            case 30:
            case 50:
            case 80:
            case 100:
            case 150:
            case 200:
            case 250:
            case 300:
            case 400:
            case 500:
            case 600:
            case 700:
            case 800:
            case 900:
            case 1000:
            case 1300:
            case 1500:
            case 1800:
            case 2000:
            case 2300:
            case 2500:
            case 2800:
            case 3000:
            case 3500:
            case 4000:
            case 5000:
                Analytics.CustomEvent("EventCookLv", new Dictionary<string, object>
                    {
                        { "lv_cook", TCDataMgr.playData.CookLevel },
                        { "cnt_newres", TCDataMgr.playData.NewResCount }
                    });
                // Firebase receives only lv_cook, not cnt_newres.
                FirebaseAnalytics.LogEvent("EventCookLv", 
                "lv_cook", TCDataMgr.playData.CookLevel);
                break;
        }
    }

    public static void EventShowAds(string adszone)
    {
        Analytics.CustomEvent("EventShowAds", new Dictionary<string, object>
            {
                { "ads_zone", adszone }
            });
    }

    public static void EventUseDia(string itemname, int iprice)
    {
        Analytics.CustomEvent("EventUseDia", new Dictionary<string, object>
            {
                { "use_name", itemname },
                { "use_dia", iprice }
            });
    }

    /// <summary>
    /// Records both the custom event and a Unity Analytics transaction. The receipt and signature
    /// default to null and are passed through unchanged.
    /// </summary>
    public static void EventUseCash(string productId, decimal price, string currency,
            string receipt = null, string signature = null)
    {
        Analytics.CustomEvent("EventUseCash", new Dictionary<string, object>
            {
                { "use_name", productId }
            });
            Analytics.Transaction(productId, price, currency, receipt, signature);
    }

    /// <summary>
    /// This overload sends only the custom event and records no transaction.
    /// </summary>
    public static void EventUseCash(string productId)
    {
        Analytics.CustomEvent("EventUseCash", new Dictionary<string, object>
            {
                { "use_name", productId }
            });
    }

    public static void EventUseCashTest(string productId)
    {
    }

    public static void EventUsePrs(string itemname, int level)
    {
        Analytics.CustomEvent("EventUsePrs", new Dictionary<string, object>
            {
                { "use_name", itemname },
                { "lv_prs", level },
            });
    }

    public static void EventGetCustomP(int icount)
    {
        Analytics.CustomEvent("EventGetCustomP", new Dictionary<string, object>
            {
                { "cnt_custom_p", icount }
            });
    }

    /// <summary>
    /// InitFirst does not send this event, and its key is get_name rather than use_name.
    /// </summary>
    public static void EventGetCustomC(string itemname)
    {
        Analytics.CustomEvent("EventGetCustomC", new Dictionary<string, object>
            {
                { "get_name", itemname }
            });
    }

    public static void EventGetCard(int cardtype, int cardnum)
    {
        Analytics.CustomEvent("EventGetCard", new Dictionary<string, object>
            {
                { "type_card", cardtype },
                { "num_card", cardnum }
            });
    }

    /// <summary>
    /// Firebase only, like EventTutoFinish; neither of them sends a Unity Analytics event.
    /// </summary>
    public static void EventTutoStart()
    {
        //LogEvent - BeginTutorial
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
    }

    public static void EventTutoFinish()
    {
        //LogEvent - CompleteTutorial
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
    }
}
