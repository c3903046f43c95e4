/*
 * Serializable store of the player's upgrades: one permanent upgrade tracked by level and three
 * consumables tracked by quantity, reached through a static LoadedInstance.
 */
using UnityEngine;
using System;

[Serializable]
public class UpgradeData {
    private static UpgradeData _upgradeData;

    [Serializable]
    public struct Permanent
    {
        public string name;
        public int level;
        public void LevelUp() { level++; }
        public bool IsAvailable() { return level > 0; }
    }
    public Permanent moneyDouble = new Permanent {name = "Coin Double", level = 0 };
    
    [Serializable]
    public struct Expendable
    {
        public string name;
        public int quantity;
        /// <summary>
        /// Decrements only while stock remains and returns what is left. A quantity of 1 becomes 0
        /// and returns 0; a quantity of 0 stays 0 and returns 0.
        /// </summary>
        public int Use()
        {
            if (quantity > 0)
                quantity--;
            return quantity;
        }
        public bool IsAvailable() { return quantity > 0; }
    }
    public Expendable headStart = new Expendable { };    
    public Expendable doubleScore = new Expendable { };
    public Expendable resurrection = new Expendable { };

    /// <summary>
    /// When no instance is set yet, asks UserDataStorage to load, then returns the field as it
    /// stands after that call.
    /// </summary>
    public static UpgradeData LoadedInstance
    {
        get
        {
            if (_upgradeData == null) UserDataStorage.Instance.LoadData(false);
            return _upgradeData;
        }
        set { _upgradeData = value; }
    }


    /// <summary>
    /// Sets the coin-doubler level and every consumable quantity to zero.
    /// </summary>
    public void DebugMode()
    {
        moneyDouble.level = 0;
        resurrection.quantity = 0;
        doubleScore.quantity = 0;
        headStart.quantity = 0;
    }

}
