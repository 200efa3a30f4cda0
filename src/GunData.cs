/*
 * Serializable save record of one gun: its id, level, attachment choices and unlock state. Its
 * derived properties look up the gun's static content by GunId, and the player's money and items
 * through SaveDataManager, on every access. InitData fills a new record from content. The nested
 * comparers order record lists two ways: one by unlock state and rarity, the other by level and
 * rarity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GunData
{
    public int GunId;
    public int GunLv;
    public bool HaveEuipSight;
    public int EquipSightId;
    public bool HaveEquipMuzzleParts;
    public int EquipMuzzlePartsId;
    public bool Unlock;
    public GunData()
    {

    }

    public int Rarity
    {
        get
        {
            return GetGunContent().Rarity;
        }
    }

    public bool IsMaxLv
    {
        get
        {
            // Level 5 is the cap; anything at or above it counts as maxed.
            return GunLv >= 5;
        }
    }

    public bool CanUnlock
    {
        get
        {
            // Unlocking needs both enough money and enough of the gun's fragment item; failing
            // either returns false.
            var content = UtilsTools.FindGunContent(GunId);

            var fragment = SaveDataManager.Instance.FindItemData(content.FragmentItemId);

            if (SaveDataManager.Instance.Money >= content.UnlockCondition.CostMoney
                && fragment.Count >= content.UnlockCondition.CostFragment)
            {
                return true;
            }

            return false;
        }
    }

    public bool UnlockIsMoneyNoEnough
    {
        get
        {
            var content = UtilsTools.FindGunContent(GunId);

            if(SaveDataManager.Instance.Money < content.UnlockCondition.CostMoney)
            {
                return true;
            }

            return false;
        }
    }


    public bool CheckCanUpgrade
    {
        get
        {
            // Checked before the cost lookup, so a maxed gun never asks for a cost at its level.
            if (IsMaxLv)
                return false;

            var content = UtilsTools.FindGunContent(GunId);

            // The cost entries for the current level go to SaveDataManager, which decides whether
            // they are affordable.
            return SaveDataManager.Instance.CheckCost(content.UpgradeCost.GetCostInfos(GunLv));
        }
    }

    public bool UpgradeIsMoneyNotEnough
    {
        get
        {
            var content = UtilsTools.FindGunContent(GunId);

            var costList = content.UpgradeCost.GetCostInfos(GunLv);

            // Only the first money entry is compared. A cost list without money reports false,
            // meaning money is not what blocks the upgrade.
            for (int i = 0; i < costList.Length; i++)
            {
                if (costList[i].Itemid == SpecialItemId.Money)
                {
                    return SaveDataManager.Instance.Money < costList[i].Count;
                }
            }

            return false;
        }
    }

    public bool CheckIsEquipedGun()
    {
        return SaveDataManager.Instance.EquipGunId == GunId;
    }

    public GunContent GetGunContent()
    {
        return UtilsTools.FindGunContent(GunId);
    }

    public bool CanEquipSight
    {
        get
        {
            return GetGunContent().CanEquipSight;
        }
    }

    public bool CanEquipMuzzleParts
    {
        get
        {
            return GetGunContent().CanEquipMuzzleParts;
        }
    }

    public void UnlockGun()
    {
        this.Unlock = true;
    }



    public void InitData(GunContent content)
    {
        this.GunId = content.Id;
        // New records start at level 1 and locked, with the sight and muzzle attachment the
        // content names as defaults.
        this.GunLv = 1;
        this.HaveEuipSight = content.HaveSight;
        this.EquipSightId = content.DefaultSightId;
        this.HaveEquipMuzzleParts = content.HaveMuzzleParts;
        this.EquipMuzzlePartsId = content.DefaultMuzzlePartsId;
        this.Unlock = false;
    }

    public class RoomDialogCompare : IComparer<GunData>
    {
       
        public RoomDialogCompare()
        {
        }

        /// <summary>
        /// Unlocked guns come first, highest rarity first among them. Among locked guns, those the
        /// player can afford to unlock come first, and remaining ties go lowest rarity first. For
        /// example, unlocked rarity 3, unlocked rarity 1, locked affordable rarity 4 and locked
        /// unaffordable rarity 2 sort in that order.
        /// </summary>
        public int Compare(GunData a, GunData b)
        {
            int result = 0;


            if (a.Unlock && !b.Unlock)
            {
                result = -1;
            }
            else if (!a.Unlock && b.Unlock)
            {
                result = 1;
            }
            else if (a.Unlock && b.Unlock)
            {
                if (a.Rarity > b.Rarity)
                {
                    result = -1;
                }
                else if (a.Rarity == b.Rarity)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
            }
            else if (a.CanUnlock && !b.CanUnlock)
            {
                result = -1;
            }
            else if (!a.CanUnlock && b.CanUnlock)
            {
                result = 1;
            }
            else if (a.Rarity < b.Rarity)
            {
                result = -1;
            }
            else if (a.Rarity == b.Rarity)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }

            return result;

        }
    }

    public class GunSelectSort : IComparer<GunData>
    {
        public GunSelectSort()
        {
        }

        /// <summary>
        /// Higher level first, then higher rarity; equal level and rarity compare as equal.
        /// </summary>
        public int Compare(GunData a, GunData b)
        {
            int result = 0;

            if (a.GunLv > b.GunLv)
            {
                result = -1;
            }
            else if (a.GunLv < b.GunLv)
            {
                result = 1;
            }
            else if (a.Rarity > b.Rarity)
            {
                result = -1;
            }
            else if (a.Rarity < b.Rarity)
            {
                result = 1;
            }

            return result;
        }
    }
}
