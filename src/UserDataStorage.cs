/*
 * Persistent singleton that loads user, upgrade and mission data from SettingsStorage once. It
 * creates defaults for missing sections and publishes them as each type's LoadedInstance. The data
 * is written back on destroy, and a session flag can wipe the config file before loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserDataStorage : MonoSingleton<UserDataStorage>
{
	bool isLoaded;
    
	private static UserData userData = new UserData();
    
	private static UpgradeData upgradeData = new UpgradeData();
    
	private static MissionData missionData = new MissionData();

	protected override void OnDestroy()
	{
		base.OnDestroy();
		SaveData();
	}

	void Awake()
	{
		// Duplicate instances destroy themselves before loading, so only the surviving instance
		// touches storage.
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		LoadData();
	}

	public void LoadData(bool force = false){
		if (isLoaded && !force){
			return;
		}
		isLoaded = true;
		
		if (Session.Instance && Session.Instance.deleteConfigFile) {
			SettingsStorage.DeleteConfigFile();
			userData = new UserData();
			upgradeData = new UpgradeData();
			missionData = new MissionData();
			Session.Instance.deleteConfigFile = false;
			Debug.Log("Config deleted!");
		}

		// If loading fails, the current static objects are written to the sections and saved, so
		// the reads below get those objects.
		if (!SettingsStorage.load())
		{
			SaveData();
		}

		userData = SettingsStorage.Instance[SettingsStorage.Section.Achievements] as UserData;
		upgradeData = SettingsStorage.Instance[SettingsStorage.Section.Upgrades] as UpgradeData;
		missionData = SettingsStorage.Instance[SettingsStorage.Section.Missions] as MissionData;

		// first load
		if (userData == null)
		{
			userData = new UserData();
		}

		// Older or fresh data may lack the skin list; an empty list keeps later enumeration from
		// failing.
		if (userData.unlockedSkins == null)
		{
			userData.unlockedSkins = new List<DefaultSkinNames>();
		}

	    
		// first load
		if (upgradeData == null)
		{
			upgradeData = new UpgradeData();
		}

		// A level of 0 is treated as unset and raised to 1.
		if (userData.level == 0)
		{
			userData.level = 1;
		}

		// first load
		if (missionData == null)
		{
			missionData = new MissionData();
		}

		UserData.LoadedInstance = userData;
		MissionData.LoadedInstance = missionData;
		UpgradeData.LoadedInstance = upgradeData;

		// Skin unlock achievements are reported again whenever the game center connection is made.
		GamecenterController.Instance.OnConnected += ReportAchievements;
	
	}

	private void ReportAchievements()
	{
		foreach (var skinNames in userData.unlockedSkins)
		{
			DefaultSkins.ReportSkinUnlockAchievement(skinNames);
		}
	}
	
	public void SaveData()
	{
		SettingsStorage.Instance[SettingsStorage.Section.Achievements] = userData;
		SettingsStorage.Instance[SettingsStorage.Section.Upgrades] = upgradeData;
		SettingsStorage.Instance[SettingsStorage.Section.Missions] = missionData;

		SettingsStorage.save();
	}
}
