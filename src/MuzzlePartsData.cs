/*
 * Serializable save record of one muzzle attachment: its id and whether it is unlocked. Rarity,
 * room visibility and unlock costs come from a content lookup by MuzzlePartsId on each access,
 * while money and fragments are read from SaveDataManager. CheckEquiped matches it against a
 * GunData's muzzle fields, and the nested comparer orders records for the room dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class MuzzlePartsData
{
    public int MuzzlePartsId;
    public bool Unlock;

    public MuzzlePartsData()
    {

    }

    public bool CanUnlock
    {
        get
        {
            // Both must hold: money at least the unlock cost, and the held count of the
            // attachment's fragment item at least the fragment cost.
            var content = UtilsTools.FindMuzzlePartsContent(MuzzlePartsId);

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
            // Checks money only, so this can be false while CanUnlock is also false for lack of
            // fragments.
            var content = UtilsTools.FindMuzzlePartsContent(MuzzlePartsId);

            if (SaveDataManager.Instance.Money < content.UnlockCondition.CostMoney)
            {
                return true;
            }

            return false;
        }
    }

    public bool CheckEquiped(GunData gunData)
    {
        // The gun must report a muzzle part equipped; a matching id alone is not enough.
        if (gunData.HaveEquipMuzzleParts && gunData.EquipMuzzlePartsId == this.MuzzlePartsId)
        {
            return true;
        }

        return false;
    }

    public int Rarity
    {
        get
        {
            return UtilsTools.FindMuzzlePartsContent(MuzzlePartsId).Rarity;
        }
    }
    public bool IsShowInRoom
    {
        get
        {
            return UtilsTools.FindMuzzlePartsContent(MuzzlePartsId).ShowInRoom;
        }
    }
    public void InitData(MuzzlePartsContent content)
    {
        this.MuzzlePartsId = content.Id;
        this.Unlock = false;
    }

    public class RoomDialogCompare : IComparer<MuzzlePartsData>
    {
        public RoomDialogCompare()
        {
        }
        /// <summary>
        /// Unlocked attachments come first, highest rarity first among them. Locked ones that can
        /// be unlocked now precede those that cannot, and remaining ties put lower rarity first.
        /// For example, unlocked rarity 2 precedes unlocked rarity 1, which precedes any locked
        /// entry.
        /// </summary>
        public int Compare(MuzzlePartsData a, MuzzlePartsData b)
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

}
