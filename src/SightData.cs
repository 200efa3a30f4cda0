/*
 * Serializable save record of one sight: its id and whether it is unlocked. Its rarity, room
 * visibility and unlock costs are looked up by SightId on each access, and money and fragment
 * counts come from SaveDataManager. CheckEquiped matches it against a GunData's sight fields, and
 * the nested comparer orders sights for the room dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SightData
{
    public int SightId;
    public bool Unlock;

    public SightData()
    {

    }

    public bool CanUnlock
    {
        get
        {
            // Unlocking takes both the money cost and enough of the sight's fragment item; failing
            // either returns false.
            var content = UtilsTools.FindSightingContent(SightId);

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
            // Only money is compared, so missing fragments do not affect this result.
            var content = UtilsTools.FindSightingContent(SightId);

            if (SaveDataManager.Instance.Money < content.UnlockCondition.CostMoney)
            {
                return true;
            }

            return false;
        }
    }

    public bool CheckEquiped(GunData gunData)
    {
        // HaveEuipSight must be set; a matching id with no sight equipped returns false.
        if (gunData.HaveEuipSight && gunData.EquipSightId == this.SightId)
        {
            return true;
        }

        return false;
    }

    public int Rarity
    {
        get
        {
            return UtilsTools.FindSightingContent(SightId).Rarity;
        }
    }
    public bool IsShowInRoom
    {
        get
        {
            return UtilsTools.FindSightingContent(SightId).ShowInRoom;
        }
    }

    public void InitData(SightingContent content)
    {
        this.SightId = content.Id;
        this.Unlock = false;
    }


    public class RoomDialogCompare : IComparer<SightData>
    {          
        public RoomDialogCompare()
        {
        }
        /// <summary>
        /// Unlocked sights come first, rarest first among them. Locked sights the player can unlock
        /// now precede the rest, and remaining ties put lower rarity first; for example, a locked
        /// affordable rarity 1 sight precedes a locked unaffordable rarity 0 sight.
        /// </summary>
        public int Compare(SightData a, SightData b)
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
