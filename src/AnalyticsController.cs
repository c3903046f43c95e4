/*
 * Sets up the Facebook SDK and Firebase Analytics on device builds and forwards game events to
 * both. Awake keeps only the singleton instance alive across scene loads and calls Init once. Init
 * starts the Facebook init and asks for the advertising ID, and CompleteInit runs after that
 * request, or at once when no request is made. The static logging methods return early in the
 * editor and always send to Firebase. They send to Facebook only once FB.IsInitialized is true,
 * and otherwise log a message.
 */
using System;
using System.Collections.Generic;
using Fabric.Crashlytics;
using UnityEngine;
using Firebase.Analytics;
using Facebook.Unity;

// Firebase Implmentation on Unity
// https://firebase.google.com/docs/analytics/unity-start
public class AnalyticsController : MonoSingleton<AnalyticsController>
{
	/// <summary>
	/// Set on the first Init call and never cleared, so later calls to Init do nothing.
	/// </summary>
	private bool isInitialized;

	/// <summary>
	/// Filled only by the advertising-ID callback, so it stays null when no request is made.
	/// </summary>
	private string uniqueUserID;
	/// <summary>
	/// LogEvent reads this through the singleton instance, so the instance must exist before any
	/// event is logged.
	/// </summary>
	public bool DebugLog;

	private void Awake()
	{
		// Duplicate copies destroy themselves, so only one object initializes the SDKs and gets
		// pause callbacks.
		if (this != MonoSingleton<AnalyticsController>.Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		Init();
	}

	public void Init()
	{
		if (isInitialized)
		{
			return;
		}
		// The flag is set before the editor check, so in the editor nothing initializes and
		// CompleteInit never runs.
		isInitialized = true;

		if (Application.isEditor)
		{
			return;
		}

		// Facebook init is asynchronous, so events logged before FBInitCallback fires take the
		// "Cant log FB event" branch.
		FB.Init(FBInitCallback);

		// CompleteInit runs by one of two routes: through OnAdvertisingIdentifierRecieved, or
		// directly when the request returns false.
		Debug.Log("AnalyticsController : Init");
		// Attempt to collect the new Android Advertising Id
		if (!Application.RequestAdvertisingIdentifierAsync(OnAdvertisingIdentifierRecieved))
		{
			// On iOS Platform by default Application.RequestAdvertisingIdentifierAsync will return false
			CompleteInit();
		}
	}

	private void OnAdvertisingIdentifierRecieved(string advertisingId, bool trackingEnabled, string error)
	{
		if(DebugLog)
			Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);

		// The ID can be empty, and CompleteInit then skips SetUserId.
		uniqueUserID = advertisingId;

		CompleteInit();
	}

	private void CompleteInit()
	{
		if (DebugLog)
		{
			Debug.Log("AnalyticsController : CompleteInit");
		}

		if (!string.IsNullOrEmpty(uniqueUserID))
		{
			FirebaseAnalytics.SetUserId(uniqueUserID);
		}
		else
		{
			Debug.Log("UserIDfailed: uniqueUserID is empty");
		}

		// Log the login after Attempting to acquire and log User ID
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);

		// Finilizes the init process and starts logging events
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
	}

	// LogEvents that only contain an Event Id
	public static void LogEvent(string eventID, Dictionary<string, object> eventParams = null)
	{
		if (MonoSingleton<AnalyticsController>.Instance.DebugLog)
		{
			Debug.Log(string.Format("Logging event: {0}", eventID));
		}

		// Don't log any analytics events when running in editor mode
		if (Application.isEditor)
		{
			return;
		}

		// Firebase gets the keys with spaces removed and each value as a ToString result, and
		// Facebook gets the dictionary unchanged. For example, {"screen name": 3} becomes the
		// Firebase parameter "screenname" = "3". Every value must be non-null.
		if (eventParams != null)
		{
			Parameter[] evParam = new Parameter[eventParams.Count];
			int index = 0;
			foreach( var keyValuePair in eventParams )
			{
				evParam[index] = new Parameter( keyValuePair.Key.Replace(" ",string.Empty), keyValuePair.Value.ToString() );
				index++;
			}
			// Spaces are stripped from the event name for Firebase only, and Facebook gets eventID
			// unchanged.
			FirebaseAnalytics.LogEvent(eventID.Replace(" ",string.Empty), evParam);
			if(FB.IsInitialized)
			{
				FB.LogAppEvent(eventID,null,eventParams);
			}
			else
			{
				Debug.Log ("Cant log FB event");
			}
		}
		else
		{
			FirebaseAnalytics.LogEvent(eventID.Replace(" ",string.Empty));
			if(FB.IsInitialized)
			{
				FB.LogAppEvent(eventID);
			}
			else
			{
				Debug.Log("Cant log FB event");
			}
		}
	}

	/// <summary>
	/// Firebase gets price and currency, while pid goes only to Facebook as "iap_packagename". The
	/// first message is printed even in the editor.
	/// </summary>
	public static void LogPurchase(string pid, float price, string currency)
	{
		Debug.Log("Logging IAP to firebase " + pid + " " + price + " " + currency );
		
		// Don't log any analytics events when running in editor mode
		if (Application.isEditor)
		{
			return;
		}

		Parameter[] parameters = new Parameter[]
		{
			new Parameter(FirebaseAnalytics.ParameterValue, price),
			new Parameter(FirebaseAnalytics.ParameterCurrency, currency),
		};

		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, parameters);

		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["iap_packagename"] = pid;
		if(FB.IsInitialized)
		{
			FB.LogPurchase(price, currency, eventParams);
		}
		else
		{
			Debug.Log("Cant log FB event");
		}
		Debug.Log("Log purchase event: " + pid + " " + price );
	}

	public static void LogSpentCredits(string storeItem, int price)
	{
		Debug.Log ("Log spent event: " + storeItem + " = " + price);

		if (Application.isEditor)
		{
			return;
		}

		// Log SpendVirtualCurrencyName same as the android code
		Parameter[] parameters = new Parameter[]
		{
			new Parameter(FirebaseAnalytics.ParameterValue, price),
			new Parameter(FirebaseAnalytics.ParameterItemId, storeItem),
		};

		// Both services get the same event name. Firebase takes price and item ID as parameters,
		// and Facebook takes price as the summed value with the item under "purchased_item".
		FirebaseAnalytics.LogEvent("fb_mobile_spent_credits", parameters);

		var eventParams = new Dictionary<string, object>();
		eventParams["purchased_item"] = storeItem;

		if(FB.IsInitialized)
		{
			FB.LogAppEvent("fb_mobile_spent_credits", price, eventParams);
		}
		else
		{
			Debug.Log("Cant log FB event");
		}
	}

	public void TestCrash()
	{
		Crashlytics.Crash ();
	}

	private void FBInitCallback()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();

			// Deferred app link data is fetched only after a successful init.
			FB.Mobile.FetchDeferredAppLinkData(FBDeepLinkCallback);
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void FBDeepLinkCallback(IAppLinkResult result){
		if (result != null)
		Debug.Log ("FBDeepLinkCallback" + result.Url);
	}


	/// <summary>
	/// On resume, an initialized SDK is activated again, and otherwise init is retried with the
	/// same callback.
	/// </summary>
	void OnApplicationPause( bool pauseStatus)
	{
		if (!pauseStatus) {
			if (FB.IsInitialized) {
				FB.ActivateApp();
			} else {
				FB.Init(FBInitCallback);
			}
		}
	}

	// Call this to Log Button press events as they are very common atm
	public void LogButton(String eventName)
	{
		LogEvent(eventName);
	}
}
