/*
 * Fetches Firebase Remote Config values that override coin pack sizes, stage prices and bonus
 * prices. Awake calls Init once; Init registers the current in-game values as defaults and starts
 * a fetch. When the fetch completes, the fetched values are activated and LoadValues writes them
 * back into the PurchaseController packs, the StagesList stages and the ExpendableSlot prices,
 * then notifies OnConfigLoaded subscribers. Any key the server lacks resolves to the value the
 * game already had.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System.Threading.Tasks;

public class RemoteConfig : MonoSingleton<RemoteConfig> {
    public delegate void OnConfigLoadedDelegate();
    public static OnConfigLoadedDelegate OnConfigLoaded;

    private bool initialized = false;

    public RemoteConfig()
    {
    }

    void Awake() {
        Init();
    }

    public void Init()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;

        Debug.Log("RemoteSettings: init");

        ConfigSettings configSettings = new ConfigSettings();
        // Developer mode plus a zero cache expiration makes each Init request fresh values instead
        // of reusing a cached fetch.
        configSettings.IsDeveloperMode = true;

        FirebaseRemoteConfig.Settings = configSettings;

        InitDefaults();

        try {
            TimeSpan t = new TimeSpan(0);
            FirebaseRemoteConfig.FetchAsync(t)
                .ContinueWith((Task result) => {
                    Debug.Log("RemoteSettings: FetchAsync done");
                    if (result.Status == TaskStatus.RanToCompletion) {
                        FirebaseRemoteConfig.ActivateFetched();
                        LoadValues();
                    } else if (result.IsFaulted) {
                        Debug.Log("RemoteSettings: Fetch Faulted");
                    } else if (result.IsCanceled) {
                        Debug.Log("RemoteSettings: Fetch canceled");
                    }
                    return;
                }
            );
        } catch (Exception e) {
            Debug.Log("RemoteSettings: Fetching exception "+e.Message);
        }
    }

    private void InitDefaults() {
        // StagesList must be initialized before its prices are read below.
        StagesList.Init();

        Dictionary<string, object> defaults = new Dictionary<string, object>();

        defaults.Add("config_version", "0");

        // Requires PurchaseController.Instance to exist with at least five packs. Indexes 0 to 4
        // map to pack_s through pack_super, both here and in LoadValues.
        defaults.Add("pack_s", PurchaseController.Instance.packs[0].Coins);
        defaults.Add("pack_m", PurchaseController.Instance.packs[1].Coins);
        defaults.Add("pack_l", PurchaseController.Instance.packs[2].Coins);
        defaults.Add("pack_xl", PurchaseController.Instance.packs[3].Coins);
        defaults.Add("pack_super", PurchaseController.Instance.packs[4].Coins);

        // Stage 0 gets no key; stages 1 to Count-1 become stage_1, stage_2 and so on.
        for(var i=1;i<StagesList.Count;i++) {
            defaults.Add("stage_" + i.ToString(), StagesList.GetStage(i).price);
        }
        defaults.Add("bonus_x2coins", ExpendableSlot.price_x2Coins);
        defaults.Add("bonus_herdstart", ExpendableSlot.price_headstart);
        defaults.Add("bonus_x2score", ExpendableSlot.price_x2Score);

        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void LoadValues() {

        // Reads as "0" unless the server supplies another value.
        string version = FirebaseRemoteConfig.GetValue("config_version").StringValue;
        Debug.Log("RemoteSettings: LoadValues " + version);

        AnalyticsController.LogEvent("config_loaded", new Dictionary<string, object> { {"version", version} });

        PurchaseController.Instance.packs[0].Coins = (int)FirebaseRemoteConfig.GetValue("pack_s").LongValue;
        PurchaseController.Instance.packs[1].Coins = (int)FirebaseRemoteConfig.GetValue("pack_m").LongValue;
        PurchaseController.Instance.packs[2].Coins = (int)FirebaseRemoteConfig.GetValue("pack_l").LongValue;
        PurchaseController.Instance.packs[3].Coins = (int)FirebaseRemoteConfig.GetValue("pack_xl").LongValue;
        PurchaseController.Instance.packs[4].Coins = (int)FirebaseRemoteConfig.GetValue("pack_super").LongValue;

        for(var i=1;i<StagesList.Count;i++) {
            StageDescriptor stage = StagesList.GetStage(i);
            stage.price = (int)FirebaseRemoteConfig.GetValue("stage_" + i.ToString()).LongValue;
        }

        ExpendableSlot.price_x2Coins = (int)FirebaseRemoteConfig.GetValue("bonus_x2coins").LongValue;
        ExpendableSlot.price_headstart = (int)FirebaseRemoteConfig.GetValue("bonus_herdstart").LongValue;
        ExpendableSlot.price_x2Score = (int)FirebaseRemoteConfig.GetValue("bonus_x2score").LongValue;

        // Subscribers are notified only after every price is written, so they see the complete
        // updated set.
        if (OnConfigLoaded != null) {
            OnConfigLoaded();
        }
    }
}
