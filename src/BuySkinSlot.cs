/*
 * Drives one skin slot in the skin list. Awake finds its child objects by path, wires the buttons
 * and remembers the preview's own material. RefreshView runs on every enable: it hides all state
 * elements, looks the skin up in DefaultSkins and shows at most one state (selected, free to
 * choose, locked by level or locked by price). Locked states put LockedSkinMat on the preview and
 * set IsLocked. Button clicks log an analytics event and hand this slot to SkinManager.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuySkinSlot : MonoBehaviour 
{
	public DefaultSkinNames skinName;

	[HideInInspector]
	public DefaultSkinData skinData;

	public bool IsLocked = false;

	public bool HideLevelUnlockable = false;

	public Transform BG;
	public Transform NutPanel;

	public GameObject ButtonContainer;
	public GameObject Preview;
	
	private Material defaultMat;
	public Material LockedSkinMat;

	private Image img_preview;

	/// <summary>
	/// True only while LockedSkinMat is applied, so DisableAllChangableElements restores defaultMat
	/// only after SetUnavailable.
	/// </summary>
	private bool previewIsLocked = false;

	/// <summary>
	/// Set true only by the selected and choose views; OnChoosenSkinClick ignores clicks while it
	/// is false.
	/// </summary>
	private bool isAvailable = true;

	void Awake () 
	{
		BG = transform.Find("Background");
		NutPanel = transform.Find("NutPanel");
		ButtonContainer = transform.Find("Button").gameObject;
		// A slot with no direct NutPanel child uses the one under Button/Buy instead.
		if (ButtonContainer && !NutPanel)
		{
			NutPanel = ButtonContainer.transform.Find("Buy/NutPanel");
		}
		Preview = transform.Find("Preview").gameObject;
		img_preview = Preview.GetComponent<Image>();
		skinData = new DefaultSkinData();
		InitButtonsHandlers();
		// Captured before any locked view can swap the material, so it is the material to restore
		// later.
		defaultMat = img_preview.material;
	}

	void InitButtonsHandlers()
	{
		var btnBuy = ButtonContainer.transform.Find("Buy").GetComponent<Button>();
		btnBuy.onClick.RemoveAllListeners();
		btnBuy.onClick.AddListener(BuySkin);

		var btnChoose = ButtonContainer.transform.Find("Choose").GetComponent<Button>();
		btnChoose.onClick.RemoveAllListeners();
		btnChoose.onClick.AddListener(ChooseSkin);

		var btnChosen = ButtonContainer.transform.Find("Choosen").GetComponent<Button>();
		// The Choosen button and the preview's Button are optional; when present, both route to
		// OnChoosenSkinClick.
		if (btnChosen)
		{
			btnChosen.onClick.RemoveAllListeners();
			btnChosen.onClick.AddListener(OnChoosenSkinClick);
		}

		var tmpBtn = Preview.GetComponent<Button>();
		if (tmpBtn)
		{
			tmpBtn.onClick.RemoveAllListeners();
			tmpBtn.onClick.AddListener(OnChoosenSkinClick);
		}
	}

    void OnEnable()
    {
        RefreshView();
    }

	public void RefreshView()
	{	
		// Clearing everything first means each call leaves only the elements of the new state
		// active.
		DisableAllChangableElements();
		
		var tmp = DefaultSkins.getSkin(skinName);
		// If the skin is not found, isAvailable stays false, nothing is shown and IsLocked keeps
		// its previous value.
		isAvailable = false;

		if (tmp.HasValue)
		{
			skinData = tmp.Value;
			IsLocked = false;

			// The selected skin is checked before its unlock type, so it shows as selected even if
			// its unlock rule would lock it.
			if (UserData.LoadedInstance.selectedSkin == skinName)
			{
				SetCurrentlySelectedView();
				return;
			}

			switch (skinData.unlockType)
			{
				case  DefaultSkinData.UnlockType.Level: 
					var levelFeatures = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).CharSkins;
					if (levelFeatures.Contains(skinData.levelUnlockName))
						SetAvailableToSelectView();
					else 
					{
						if (!HideLevelUnlockable)
							SetLevelUpClosedView();
						else
						{
							// A hidden slot is deactivated and moved up to its grandparent, which
							// takes it out of its current container.
							this.gameObject.SetActive(false);
							this.gameObject.transform.SetParent(this.transform.parent.parent);
						}
					}
				break;

				case  DefaultSkinData.UnlockType.Money: 
					if (UserData.LoadedInstance.unlockedSkins.Contains(skinName))
						SetAvailableToSelectView();
					else
						SetBuyClosedView();
				break;
			}
		}
	}

	void SetLevelUpClosedView()
	{
		if (BG)
			BG.Find("NotAvailable").gameObject.SetActive(true);
		
		ButtonContainer.transform.Find("LevelUp").gameObject.SetActive(true);

		SetUnavailable();
	}
	void SetBuyClosedView()
	{
		if (BG)
			BG.Find("NotAvailable").gameObject.SetActive(true);

		ButtonContainer.transform.Find("Buy").gameObject.SetActive(true);

		if (NutPanel)
		{
			NutPanel.gameObject.SetActive(true);
			NutPanel.transform.Find("NutScore").GetComponent<Text>().text = skinData.moneyCost.ToString();
		}

		SetUnavailable();
	}

	void SetFBClosedView()
	{
		if (BG)
			BG.Find("NotAvailable").gameObject.SetActive(true);

		ButtonContainer.transform.Find("FbLike").gameObject.SetActive(true);

		if (NutPanel)
			NutPanel.gameObject.SetActive(false);
	
		SetUnavailable();
	}

	void SetTwitterClosedView()
	{
		if (BG)
			BG.Find("NotAvailable").gameObject.SetActive(true);

		ButtonContainer.transform.Find("TwitterLike").gameObject.SetActive(true);

		if (NutPanel)
			NutPanel.gameObject.SetActive(false);

		SetUnavailable();
	}

	void SetAvailableToSelectView()
	{
		isAvailable = true;
		if (BG)
			BG.Find("Available").gameObject.SetActive(true);

		ButtonContainer.transform.Find("Choose").gameObject.SetActive(true);
	}

	void SetCurrentlySelectedView()
	{
		isAvailable = true;
		if (BG)
			BG.Find("Selected").gameObject.SetActive(true);

		ButtonContainer.transform.Find("Choosen").gameObject.SetActive(true);
	}

	public void ChooseSkin()
	{
		string eventName = "ButtonSelectSkin";
		var args = new Dictionary<string, object>();
		args.Add("Skin", skinName);
		// Tagged "Skins" when no GameController instance exists, otherwise "Missions".
		args.Add("Screen", GameController.Instance == null ? "Skins" : "Missions");
		AnalyticsController.LogEvent(eventName, args); 

		SkinManager.Instance.ChooseSkin(this);
	}

	public void BuySkin()
	{
		string eventName = "ButtonBuySkin";
		var args = new Dictionary<string, object>();
		args.Add("Skin", skinName);
		args.Add("Screen", GameController.Instance == null ? "Skins" : "Missions");
		AnalyticsController.LogEvent(eventName, args); 

		SkinManager.Instance.BuySkin(this);
	}


	public void OnChoosenSkinClick()
	{		
		// Acts only inside a game scene and on an available slot: it selects this skin if another
		// one is chosen, then starts the game.
		if (!isAvailable || GameController.Instance == null)	return;

		if (SkinManager.Instance.ChoosenSkinSlot.skinName != skinName)
			ChooseSkin();

		GameController.Instance.InitGame();
	}
	
	public void FbLikeSkin()
	{
	}
	
	public void TwitterLikeSkin()
	{
	}

	void DisableAllChangableElements()
	{
		if( BG)
		{
			for (int i = 0; i < BG.transform.childCount; i++)
			{
				BG.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < ButtonContainer.transform.childCount; i++)
		{
			ButtonContainer.transform.GetChild(i).gameObject.SetActive(false);
		}

		if (NutPanel)
			NutPanel.gameObject.SetActive(false);

		if (previewIsLocked)
		{
			previewIsLocked = false;
			img_preview.material = defaultMat;
		}
	}

	public void HideButtons()
	{
		// Hides the whole container, whichever of its children is active inside it.
		ButtonContainer.SetActive(false);
	}

	public void ShowButtons()
	{
		ButtonContainer.SetActive(true);
	}

	void SetUnavailable()
	{
		// Both flags are set together; previewIsLocked governs material restore, while IsLocked is
		// public state for other code.
		previewIsLocked = true;
		IsLocked = true;
		img_preview.material = LockedSkinMat;
	}
}
