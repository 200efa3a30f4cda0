/*
 * Shows the unlock-cost bar for a still-locked gun, muzzle part or sight. Each ShowLockInfo
 * overload hides the bar when the item is unlocked; otherwise it looks up the item's content,
 * compares the required money and fragments with the saved totals, and passes the results to
 * ShowInfo. ShowInfo colours each cost white when affordable and red when not, and hides any cost
 * line whose amount is zero. HideLockInfo fades the bar through its CanvasGroup instead of
 * deactivating it, and the next ShowInfo restores full opacity.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁信息栏位
/// </summary>
public class UiLockInfoBar
{
    #region 字段

    /// <summary>
    /// Root GameObject; the ShowLockInfo overloads call SetActive on it to show or hide the whole
    /// bar.
    /// </summary>
    private GameObject _obj;
    private Transform _root;                // 根对象
    private Text _txtTitle;                 // 解锁条件标题
    private Text _txtPrice;                 // 解锁价格，立即需要的金钱
    private Text _txtParts;                 // 解锁零件，所有零件都到达时可解锁
    /// <summary>
    /// Same children as _txtPrice and _txtParts, kept as GameObjects so each cost line can be
    /// hidden on its own.
    /// </summary>
    private GameObject _priceInfo;
    private GameObject _PartsInfo;
    private CanvasGroup _canvasGroup;       // 用于修改还是否显示

    #endregion

    #region 方法

    public UiLockInfoBar(Transform root)
    {
        _root = root;
        Init();
    }

    private void Init()
    {
        _obj = _root.gameObject;
        _txtTitle = _root.Find("TxtName").GetComponent<Text>();
        _txtPrice = _root.Find("UnlockedList/TxtPrice").GetComponent<Text>();       // 立即花钱
        _txtParts = _root.Find("UnlockedList/TxtParts").GetComponent<Text>();       // 碎片
        _priceInfo = _root.Find("UnlockedList/TxtPrice").gameObject;
        _PartsInfo = _root.Find("UnlockedList/TxtParts").gameObject;
        // The CanvasGroup must sit on the root itself, since GetComponent does not search
        // children.
        _canvasGroup = _root.GetComponent<CanvasGroup>();
    }

    public void ShowLockInfo(GunData gunData)
    {
        // 如果已解锁
        if(gunData.Unlock)
        {
            // An unlocked item has no cost to show, so the bar is deactivated and nothing else is
            // updated.
            _obj.SetActive(false);
            return;
        }
        else
        {
            _obj.SetActive(true);

            // 解锁条件内容
            GunContent gunContent = UtilsTools.FindGunContent(gunData.GunId);
            int price = gunContent.UnlockCondition.CostMoney;
            int parts = gunContent.UnlockCondition.CostFragment;
            bool enoughMoney = SaveDataManager.Instance.Money >= price;
            // Fragment counts come from the item data for the content's fragment item id. For
            // example, 3 owned against a cost of 5 gives false and a red number.
            bool enoughParts = SaveDataManager.Instance.FindItemData(gunContent.FragmentItemId).Count >= parts;

            ShowInfo(price, parts, enoughMoney, enoughParts);
        }
    }
    /// <summary>
    /// Same flow as the gun overload, but reading the muzzle part's content.
    /// </summary>
    public void ShowLockInfo(MuzzlePartsData muzzlePartsData)
    {
        // 如果已解锁
        if(muzzlePartsData.Unlock)
        {
            _obj.SetActive(false);
            return;
        }
        else
        {
            _obj.SetActive(true);

            // 解锁条件内容
            MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(muzzlePartsData.MuzzlePartsId);
            int price = muzzlePartsContent.UnlockCondition.CostMoney;
            int parts = muzzlePartsContent.UnlockCondition.CostFragment;
            bool enoughMoney = SaveDataManager.Instance.Money >= price;
            bool enoughParts = SaveDataManager.Instance.FindItemData(muzzlePartsContent.FragmentItemId).Count >= parts;

            ShowInfo(price, parts, enoughMoney, enoughParts);
        }
    }
    /// <summary>
    /// Same flow again, reading the sight's content.
    /// </summary>
    public void ShowLockInfo(SightData sightData)
    {
        // 如果已解锁
        if (sightData.Unlock)
        {
            _obj.SetActive(false);
            return;
        }
        else
        {
            _obj.SetActive(true);

            // 解锁条件内容
            SightingContent sightingContent = UtilsTools.FindSightingContent(sightData.SightId);
            int price = sightingContent.UnlockCondition.CostMoney;
            int parts = sightingContent.UnlockCondition.CostFragment;
            bool enoughMoney = SaveDataManager.Instance.Money >= price;
            bool enoughParts = SaveDataManager.Instance.FindItemData(sightingContent.FragmentItemId).Count >= parts;

            ShowInfo(price, parts, enoughMoney, enoughParts);
        }
    }

    /// <summary>
    /// - 展示
    /// </summary>
    /// <param name="price">解锁需要的金钱</param>
    /// <param name="parts">解锁需要的碎片</param>
    /// <param name="enoughMoney">金钱是否足够</param>
    /// <param name="enoughParts">碎片是否足够</param>
    public void ShowInfo(int price, int parts, bool enoughMoney, bool enoughParts)
    {
        // Clears any fade left by HideLockInfo, so a reused bar becomes visible again.
        _canvasGroup.alpha = 1;

        _txtTitle.text = LanguageManager.Instance.GetValue(1007010);

        // 金钱
        if (price == 0)
        {
            // A zero cost hides its line entirely, and the enough flag is ignored in that case.
            _priceInfo.SetActive(false);
        }
        else
        {
            if (enoughMoney)
            {
                _txtPrice.color = Color.white;
            }
            else
            {
                _txtPrice.color = Color.red;
            }

            // The line is re-enabled here because an earlier item with zero cost may have hidden
            // it.
            _priceInfo.SetActive(true);
            _txtPrice.text = price.ToString();
        }

        // 碎片
        if (parts == 0)
        {
            // As with money, a zero fragment cost hides the line.
            _PartsInfo.SetActive(false);
        }
        else
        {
            if (enoughParts)
            {
                _txtParts.color = Color.white;
            }
            else
            {
                _txtParts.color = Color.red;
            }

            _PartsInfo.SetActive(true);
            _txtParts.text = parts.ToString();
        }
    }

    /// <summary>
    /// 隐藏信息栏
    /// </summary>
    public void HideLockInfo()
    {
        // 修改透明度不能从根节点直接设置，因为会影响到按钮
        _canvasGroup.alpha = 0;
    }

    #endregion
}
