/*
 * Serializable player profile holding score, star points, level, tutorial and audio flags, skins
 * and distance, with a static LoadedInstance created with defaults.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UserData{
    public delegate void OnStarPointChangeDelegate(int value);

    public static OnStarPointChangeDelegate OnStarPointChanged;

    public int maxScore;

    [SerializeField]
    int _starPoints;

    public int starPoints
    {
        get { return _starPoints; }
        // Raises OnStarPointChanged with the new value only when it differs. It does so before the
        // field is updated, so a handler that reads starPoints still sees the old value.
        set
        {
            if (value != _starPoints)
            {
                if (OnStarPointChanged != null)
                {
                    OnStarPointChanged(value);
                }
            }
            _starPoints = value;
                    }
    }
    public float bonuslessScore;
    public int level;
    public bool isTutorialCompleted;
    public List<DefaultSkinNames> unlockedSkins;
    public DefaultSkinNames selectedSkin;
    public bool isSoundMuted;
    public bool isMusicMuted;
    public int TotalMeters;
    public static UserData LoadedInstance = new UserData();

    /// <summary>
    /// A new profile starts at level 1, which matches the lowest unlock level in the feature table,
    /// with only the Dafault skin unlocked.
    /// </summary>
    public UserData()
    {
        level = 1;
        unlockedSkins = new List<DefaultSkinNames> { DefaultSkinNames.Dafault };
    }
}
