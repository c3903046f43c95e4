/*
 * Chooses and rotates the level's backgrounds. Start fills availableLocations with only the
 * Tutorial entry before the tutorial is completed, otherwise with those unlocked at the player's
 * level, then activates the current one and, when several are available, queues a change every
 * LocationChangeTimer seconds. NextLocation waits for a clear stretch ahead and no bonus, shows
 * transitionScreen, swaps the location while it covers the view, then hides it. locationSkinsOrder
 * maps location numbers to Skins keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class LocationManager : MonoBehaviour 
{
	/// <summary>
	/// Static, so it is shared by all instances; Start resets it so a new scene does not inherit a
	/// stuck flag.
	/// </summary>
	public static bool isTransitioning = false;

	private Dictionary<Skins, GameObject> availableLocations = new Dictionary<Skins, GameObject>();

	[Serializable]
	public struct LocationSkin
	{
		public Skins Skin;
		public GameObject Location;
	}

	public LocationSkin[] locationSkins;

	public List<Skins> locationSkinsOrder;

	public GameObject transitionScreen;
	public int currentLocationNumber = 0;
	
	public float LocationChangeTimer = 30.0f;

	void Start () 
	{
		isTransitioning = false;

		if (UserData.LoadedInstance.isTutorialCompleted)
		{
			var unlockedLocations = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).Locations;
			foreach(var location in  locationSkins)
			{
				if (unlockedLocations.Contains(location.Skin))
					availableLocations.Add(location.Skin, location.Location);
			}
			
		}
		else
		{
			var tut = locationSkins.Where(ls => ls.Skin == Skins.Tutorial).First();
			availableLocations.Add(tut.Skin, tut.Location);
		}

		// If the starting number's skin is not available, the next available one in cyclic order
		// is used.
		if (!isLocationAvailable(currentLocationNumber))
			currentLocationNumber = getNextAvailableLocationNumber();
		
		SetLocation (currentLocationNumber);

		if (UserData.LoadedInstance.isTutorialCompleted && availableLocations.Count > 1)
			InvokeRepeating("QueueNextLocation", LocationChangeTimer, LocationChangeTimer);
	}

	int getNextAvailableLocationNumber()
	{
		// Scans the other numbers cyclically after the current one: with 4 entries and current 2
		// it checks 3, 0, 1. It returns 0 when none match, even if 0 is not available.
		for (int i = currentLocationNumber + 1; i < currentLocationNumber + locationSkinsOrder.Count; i++)
		{
			if (availableLocations.Keys.Contains(locationSkinsOrder[i % locationSkinsOrder.Count]))
				return i % locationSkinsOrder.Count;
		}
		return 0;
	}
	bool isLocationAvailable(int num)
	{
		// num must be a valid index into locationSkinsOrder.
		if (availableLocations.Keys.Contains(locationSkinsOrder[num]))
			return true;
		else 
			return false;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	public void QueueNextLocation()
	{
		// The target number is fixed when queued, before any of the waits in NextLocation.
		StartCoroutine(NextLocation(getNextAvailableLocationNumber()));
	}
	
	IEnumerator NextLocation(int num)
	{
		// A tick that arrives mid-transition ends at once and is skipped.
		if (isTransitioning)
			yield break;

        isTransitioning = true;
		
		var position = GameController.Instance.player.transform.position;
		Collider2D[] tmp = new Collider2D[1];
		// Waits while any Powerups collider is in the box from 1 unit behind to 30 ahead and 10
		// below to 20 above the player's position at the start.
		while (Physics2D.OverlapAreaNonAlloc(new Vector2(position.x - 1f, position.y - 10f), 
		                                     new Vector2(position.x + 30f, position.y + 20f), 
		                                     tmp, 
		                                     LayerMask.GetMask("Powerups")) > 0)
		{
			yield return 0;
		}
		
		while(BonusManager.currentBonus.Id != Bonus.Empty)
		{
			yield return 0;
		}

	
		bool isTransitionScreenOverlapped = false;
		var rend = transitionScreen.GetComponent<Renderer>();
		// Places the screen so its left edge sits on the camera's right edge: right edge x plus
		// half its width. This method does not move it; the loops below only watch its bounds.
		transitionScreen.transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1)).x + rend.bounds.size.x / 2,
		                                                  transitionScreen.transform.position.y,
		                                                  transitionScreen.transform.position.z);	
		transitionScreen.SetActive(true);
		
		do
		{	
			// Covering means its left edge is more than 1 unit past the camera's left edge and its
			// right edge beyond the right edge; continue then jumps to the loop test, which ends
			// the loop.
			if ( rend.bounds.min.x + 1 < Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 1)).x)
			{
				if ( rend.bounds.max.x > Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1)).x)
				{
					isTransitionScreenOverlapped = true;
					continue;

				}
			}
			yield return 0;
		}
		while (isTransitionScreenOverlapped == false);
		
		// The swap happens while the screen covers the whole view.
		SwitchLocation(num);
		
		do
		{
			// Waits until the screen's right edge has passed the camera's left edge, that is, it
			// has left the view.
			if ( rend.bounds.max.x  < Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 1)).x)
				isTransitionScreenOverlapped = false;
			else 
				yield return 0;

		}
		while (isTransitionScreenOverlapped == true);

		transitionScreen.SetActive(false);

        isTransitioning = false;

		if (GameController.IsGameStarted)
			NotificationManager.Notify(GameEventType.LocationComplete, 0f);
	}

	public void SwitchLocation(int num)
	{
		Debug.Log(locationSkinsOrder[num].ToString() + " " + num);

		// Achievements go by location number, not skin: numbers 1 to 4 each report one at 100.
		switch(num)
		{
			case 1: GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_location2, 100); break;
			case 2: GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_location3, 100); break;
			case 3: GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_location4, 100); break;
			case 4: GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_location5, 100); break;
		}
		
		// Both the old and new numbers must map to keys in availableLocations.
		availableLocations[locationSkinsOrder[currentLocationNumber]].SetActive(false);
		
		currentLocationNumber = num;
		availableLocations[locationSkinsOrder[currentLocationNumber]].SetActive(true);
		
		SkinManager.ChangeSkin(locationSkinsOrder[currentLocationNumber], false);
	}

	public void SetLocation(int num)
	{	
		// Deactivates every configured location, available or not, then activates the chosen one
		// with no transition.
		foreach (var location in locationSkins)
			location.Location.SetActive(false);

		currentLocationNumber = num;
		availableLocations [locationSkinsOrder [currentLocationNumber]].SetActive(true);
		SkinManager.ChangeSkin(locationSkinsOrder[currentLocationNumber], true);
	}

}
