// Stand-in for the Android Native plugin: Google Play games (sign-in connects at the next frame; scores and
// achievements recorded and logged), billing (connects and lists the products added; a purchase answers unpaid,
// unless a test's own call pays the next one), dialogs answered by the host, permissions granted, the share sheet logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;
        public static T Instance
        {
            get
            {
                if (!instance)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess => code == 0;
    public int code;
}

public class GooglePlayResult
{
    public bool IsSucceeded = true;
    public string Message = "OK";
}

public class GP_AchievementResult : GooglePlayResult
{
    public string achievementId;
    public int Response;
}

public class GP_Leaderboard
{
    public string Id;
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_Leaderboard Leaderboard;
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    bool connecting;
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        Debug.Log("GooglePlay: connecting");
        connecting = true;
    }

    void Update()
    {
        if (!connecting) return;
        connecting = false;
        IsConnected = true;
        Debug.Log("GooglePlay: connected");
        // Always reports success here, since a new result has code 0, whereas a real Google Play
        // sign-in can fail.
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
    }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public static event Action<GP_AchievementResult> ActionAchievementUpdated;
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    public readonly List<string> Achievements = new List<string>();
    public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

    /// <summary>
    /// Both loads call back with success at once and load nothing, whereas the plugin waits on
    /// Google Play.
    /// </summary>
    public void LoadAchievements() => ActionAchievementsLoaded?.Invoke(new GooglePlayResult());
    public void LoadLeaderBoards() => ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult());
    /// <summary>
    /// Only logs; no Google Play screen opens here.
    /// </summary>
    public void ShowLeaderBoardsUI() => Debug.Log("GooglePlay: leaderboards screen");
    public void ShowAchievementsUI() => Debug.Log("GooglePlay: achievements screen");
    public void SubmitScore(string leaderboardName, long score) => SubmitScoreById(leaderboardName, score);
    public void SubmitScoreById(string leaderboardId, long score)
    {
        Scores[leaderboardId] = score;
        Debug.Log("GooglePlay: score " + score + " to " + leaderboardId);
        ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { Leaderboard = new GP_Leaderboard { Id = leaderboardId } });
    }
    public void UnlockAchievement(string achievementName) => UnlockAchievementById(achievementName);
    public void UnlockAchievementById(string achievementId)
    {
        if (!Achievements.Contains(achievementId)) Achievements.Add(achievementId);
        Debug.Log("GooglePlay: achievement " + achievementId);
        ActionAchievementUpdated?.Invoke(new GP_AchievementResult { achievementId = achievementId });
    }
}

public enum GooglePurchaseState { PURCHASED, CANCELED, REFUNDED }

public class GooglePurchaseTemplate
{
    public string SKU;
    public GooglePurchaseState State;
}

public class GoogleProductTemplate
{
    public string SKU, Title, LocalizedPrice = "", PriceCurrencyCode = "";
    public float Price;
}

public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;
    public bool IsSuccess => Response == 0;
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    internal readonly List<string> purchased = new List<string>();
    public bool IsProductPurchased(string sku) => purchased.Contains(sku);
    public GoogleProductTemplate GetProductDetails(string sku) => Products.FirstOrDefault(p => p.SKU == sku);
}

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static AndroidInAppPurchaseManager Client { get; } = new AndroidInAppPurchaseManager();

    bool payNext;
    public AndroidInventory Inventory { get; } = new AndroidInventory();
    public bool IsConnected { get; private set; }
    public bool IsProductRetrievingInProcess => false;

    /// <summary>For a test's own use only: the next purchase is paid.</summary>
    public void PayNextPurchaseForTest() => payNext = true;

    public void AddProduct(string sku)
    {
        if (Inventory.GetProductDetails(sku) == null) Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku });
    }

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("Billing: connected");
        ActionBillingSetupFinished?.Invoke(new BillingResult { Message = "Setup successful" });
    }

    public void RetrieveProducDetails() => ActionRetrieveProducsFinished?.Invoke(new BillingResult { Message = "OK" });

    public void Purchase(string sku)
    {
        var purchase = new GooglePurchaseTemplate { SKU = sku, State = GooglePurchaseState.CANCELED };
        if (!payNext)
        {
            Debug.Log("Billing: purchase of " + sku + " not paid");
            ActionProductPurchased?.Invoke(new BillingResult { Response = 6, Message = "Payment not made", Purchase = purchase });
            return;
        }
        payNext = false;
        purchase.State = GooglePurchaseState.PURCHASED;
        Inventory.purchased.Add(sku);
        Debug.Log("Billing: purchase of " + sku + " paid");
        ActionProductPurchased?.Invoke(new BillingResult { Message = "OK", Purchase = purchase });
    }

    public void Consume(string sku)
    {
        bool owned = Inventory.purchased.Remove(sku);
        var purchase = new GooglePurchaseTemplate { SKU = sku, State = GooglePurchaseState.PURCHASED };
        ActionProductConsumed?.Invoke(owned ? new BillingResult { Message = "Consumed", Purchase = purchase }
                                            : new BillingResult { Response = 8, Message = "Item not owned", Purchase = purchase });
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message, string ok = "Ok")
    {
        Debug.Log("AndroidMessage: " + title + ": " + message + " [" + ok + "]");
        return new AndroidMessage();
    }
}

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog
{
    /// <summary>The dialog waiting for the host's answer.</summary>
    public static AndroidDialog Open { get; private set; }
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        Debug.Log("AndroidDialog: " + title + ": " + message + " [" + yes + "/" + no + "]");
        return Open = new AndroidDialog();
    }

    public static void Answer(bool yes)
    {
        var dialog = Open;
        Open = null;
        dialog?.ActionComplete?.Invoke(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO);
    }
}

public enum AN_Permission { WRITE_EXTERNAL_STORAGE }
public enum AN_PermissionState { Granted, Denied }

public class AN_GrantPermissionsResult
{
    public Dictionary<AN_Permission, AN_PermissionState> RequestedPermissionsState = new Dictionary<AN_Permission, AN_PermissionState>();
}

public class PermissionsManager : SA.Common.Pattern.Singleton<PermissionsManager>
{
    static readonly HashSet<AN_Permission> granted = new HashSet<AN_Permission>();
    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;
    public static bool IsPermissionGranted(AN_Permission permission) => granted.Contains(permission);

    public void RequestPermissions(params AN_Permission[] permissions)
    {
        var result = new AN_GrantPermissionsResult();
        foreach (var p in permissions) { granted.Add(p); result.RequestedPermissionsState[p] = AN_PermissionState.Granted; }
        Debug.Log("Permissions granted: " + string.Join(", ", permissions));
        ActionPermissionsRequestCompleted?.Invoke(result);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
        => Debug.Log("Share: " + caption + ": " + message + (texture != null ? " image " + texture.width + "x" + texture.height : " no image"));
}
