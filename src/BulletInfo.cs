/*
 * Tracks a weapon's magazine, as current and maximum rounds, plus a separate count of spent shells
 * and a flag for whether the last one added keeps its warhead. Changes to either round count raise
 * OnBulletInfoChange once per real change; shell changes raise nothing. RefreshInfo resets
 * everything from a GunProperty: capacity first, then a full magazine, then no shells.
 */
using UnityEngine;


[System.Serializable]
#region 子弹
public class BulletInfo
{
    public event OnValueChangeEventHandle OnBulletInfoChange;

    [SerializeField]
    int _curCount;
    public int CurCount
    {
        get { return _curCount; }
        // Assigning the value already held returns early, so listeners hear only real changes.
        private set
        {
            if (value == _curCount)
                return;

            _curCount = value;

            if (OnBulletInfoChange != null)
            {
                OnBulletInfoChange();
            }
        }
    }
    [SerializeField]
    int _maxCount;
    public int MaxCount
    {
        get { return _maxCount; }
        private set
        {
            if (value == _maxCount)
                return;

            _maxCount = value;

            if (OnBulletInfoChange != null)
            {
                OnBulletInfoChange();
            }
        }
    }

    public bool BulletIsEmpty
    {
        get
        {
            return _curCount == 0;
        }
    }

    public bool BulletIsFull
    {
        get
        {
            // Full means equal to capacity; with capacity 0, as after the parameterless
            // constructor, an empty magazine also counts as full.
            return _curCount == MaxCount;
        }
    }

    #region 弹壳
    [SerializeField]
    int _shellCount;
    public int ShellCount
    {
        get
        {
            return _shellCount;
        }
    }
    public bool HaveShell
    {
        get
        {
            return _shellCount > 0;
        }
    }
    [SerializeField]
    bool _shellOutHaveWarHead;
    public bool ShellOutHaveWarHead
    {
        get
        {
            return _shellOutHaveWarHead;
        }
    }
    #endregion

    public BulletInfo()
    {
        _curCount = 0;
        _maxCount = 0;
    }

    public BulletInfo(GunProperty gunProperty)
    {
        // No handler can be attached while the constructor runs, so the events RefreshInfo raises
        // here reach nobody.
        RefreshInfo(gunProperty);
    }

    public void RefreshInfo(GunProperty gunProperty)
    {
        // Capacity must be set before FullBullet, which copies it. For example, capacity 5 from 0
        // gives MaxCount 5 and then CurCount 5, raising two change events.
        MaxCount = gunProperty.MagazineCapacity;
        FullBullet();

        ClearAllShell();
    }

    public void FullBullet()
    {
        if (CurCount != MaxCount)
        {
            CurCount = MaxCount;
        }
    }

    public void AddBullet()
    {       
            // Stops at capacity, so adding to a full magazine changes nothing and raises no event.
            if (CurCount < MaxCount)
            {                
                CurCount++;                
            }        
    }
    public void CutBullet()
    {
        CurCount--;
    }

    public void CutShell()
    {
        _shellCount--;
    }

    public void AddShell(bool haveWarHead = false)
    {
        _shellCount++;
        // Overwritten on every add, so it reflects only the most recent shell.
        _shellOutHaveWarHead = haveWarHead;
    }
    public void ClearAllShell()
    {
        _shellCount = 0;
        _shellOutHaveWarHead = false;
    }
}
#endregion
