/*
 * One tile in a gun list: InitSetCom stores a GunData and binds the click, ShowInfo redraws name,
 * fragment icon, level stars and the unlock or upgrade state from that data and the saved fragment
 * count, and OnPreviewChange toggles the highlight for the previewed gun. RefreshInfo redraws
 * after outside data has changed. The nested comparer gives the order for sorting tiles, and a
 * click asks the room dialog to preview this tile's gun.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunItemComponet : BaseComponet
{
    /// <summary>
    /// Unlocked guns come first, by rarity from highest to lowest; locked guns follow, those that
    /// can be unlocked first, each locked group by rarity from lowest to highest. Example: an
    /// unlocked rarity-2 gun sorts before a locked rarity-5 one; two unlocked guns of rarity 4 and
    /// 3 give -1, so the 4 goes first.
    /// </summary>
    public class RoomDialogCompare : IComparer<GunItemComponet>
    {
        public int Compare(GunItemComponet x, GunItemComponet y)
        {
            GunData xData = x._data;
            GunData yData = y._data;
            int rt = 0;

            //-> 如果已经拥有了
            if (xData.Unlock && !yData.Unlock)
            {
                rt = -1;
            }
            else if (!xData.Unlock && yData.Unlock)
            {
                rt = 1;
            }
            else if (xData.Unlock && yData.Unlock)
            {
                // Both unlocked: the higher rarity sorts earlier.
                if (xData.Rarity > yData.Rarity)
                    rt = -1;
                else if (xData.Rarity == yData.Rarity)
                    rt = 0;
                else
                    rt = 1;
            }
            //-> 如果没有拥有
            else if (xData.CanUnlock && !yData.CanUnlock)
            {
                // Reached only when neither gun is unlocked, so CanUnlock decides before rarity.
                rt = -1;
            }
            else if (!xData.CanUnlock && yData.CanUnlock)
            {
                rt = 1;
            }
            else if (xData.Rarity < yData.Rarity)
                rt = -1;
            else if (xData.Rarity == yData.Rarity)
                rt = 0;
            else
                rt = 1;

            return rt;
        }
    }

    private MultiImageButton _btn;
    private UnityEngine.UI.Image _imgIcon;
    private UnityEngine.UI.Text _txtName;
    private UnityEngine.UI.Text _txtSuffix;
    private UnityEngine.UI.Text _txtParts;
    private UnityEngine.UI.Text _txtMaxLv;
    private GameObject _stateLock;
    private GameObject _stateEquiped;

    private UnityEngine.UI.Image[] _levelStars;
    private GameObject _stateSelect;
    private GameObject _canUpLvTips;
    private GameObject _canUnlockTips;
    private GameObject _dontUnlockTips;

    /// <summary>
    /// Colour of the fragment text when enough fragments are held for the next upgrade.
    /// </summary>
    private static Color COLOR_GREEN = new Color(167f / 255f, 1f, 0f);
    /// <summary>
    /// Set by InitSetCom; every display method reads it, so InitSetCom must run before ShowInfo,
    /// RefreshInfo or OnPreviewChange.
    /// </summary>
    private GunData _data;

    public GunItemComponet(UIComType type, Transform father) : base(type, father)
    {
    }

    public override void Init()
    {
        base.Init();
        this._btn = this.ComTran.GetComponent<MultiImageButton>();
        this._imgIcon = this.ComTran.Find("ImgContent/ImgItem").GetComponent<UnityEngine.UI.Image>();
        this._txtName = this.ComTran.Find("TxtName").GetComponent<UnityEngine.UI.Text>();
        this._txtSuffix = this.ComTran.Find("TxtName/TxtStyle").GetComponent<UnityEngine.UI.Text>();
        this._txtParts = this.ComTran.Find("TxtParts").GetComponent<UnityEngine.UI.Text>();

        this._txtMaxLv = this.ComTran.Find("TxtMax").GetComponent<UnityEngine.UI.Text>();
        this._stateLock = this.ComTran.Find("StateUnlocked").gameObject;
        this._stateSelect = this.ComTran.Find("UISelect").gameObject;
        this._canUpLvTips = this.ComTran.Find("TxtParts/UpLvTips").gameObject;
        this._canUnlockTips = this.ComTran.Find("StateUnlocked/ImgIconOn").gameObject;
        this._dontUnlockTips = this.ComTran.Find("StateUnlocked/ImgIconOff").gameObject;
        // One Image per star, in hierarchy order; ShowStar lights them by index.
        this._levelStars = this.ComTran.Find("LevelStar/LevelStarList").GetComponentsInChildren<UnityEngine.UI.Image>();
        this._stateEquiped = this.ComTran.Find("StateEquiped").gameObject;
    }

    public void InitSetCom(GunData gunData)
    {
        this._data = gunData;
        ShowInfo();

        // Clearing listeners first keeps a reused tile from firing several previews per click.
        this._btn.onClick.RemoveAllListeners();
        this._btn.onClick.AddListener(this.OnBtnClick);
    }

    public void ShowInfo()
    {
        // Colour and badges are reset first so a tile reused for another gun, or refreshed after a
        // state change, keeps nothing from its previous state.
        this._txtParts.color = Color.white;

        this._canUpLvTips.SetActive(false);
        this._canUnlockTips.gameObject.SetActive(false);
        this._stateLock.gameObject.SetActive(false);
        this._stateEquiped.gameObject.SetActive(false);

        if (this._data.CheckIsEquipedGun())
        {
            this._stateEquiped.gameObject.SetActive(true);
        }

        GunContent gunContent = UtilsTools.FindGunContent(this._data.GunId);
        // The count and icon come from the gun's fragment item as held in save data, so the tile
        // shows the fragment icon, not a gun icon.
        ItemData MaterialData = SaveDataManager.Instance.FindItemData(gunContent.FragmentItemId);
        ItemContent MaterialContent = UtilsTools.FindItemContent(MaterialData.ItemId);

        ShowStar(this._data.GunLv);

        string name = LanguageManager.Instance.GetValue(gunContent.NameId);
        string nameStr = string.Empty;
        string suffixStr = string.Empty;
        UtilsTools.FormatEquipNameStr(name, out nameStr, out suffixStr);

        this._txtName.text = nameStr;
        this._txtSuffix.text = suffixStr;

        this._imgIcon.sprite = UtilsTools.LoadSprite(MaterialContent.IconPath);

        //-> 如果没有解锁
        if (!this._data.Unlock)
        {
            // Locked: shows the bare number of fragments held, and the lock overlay shows either
            // the can-unlock or the cannot-unlock icon.
            this._txtParts.gameObject.SetActive(true);
            this._txtMaxLv.gameObject.SetActive(false);
            this._txtParts.text = MaterialData.Count.ToString();

            this._stateLock.gameObject.SetActive(true);

            if (this._data.CanUnlock)
            {
                this._canUnlockTips.gameObject.SetActive(true);
                this._dontUnlockTips.gameObject.SetActive(false);
            }
            else
            {
                this._canUnlockTips.gameObject.SetActive(false);
                this._dontUnlockTips.gameObject.SetActive(true);
            }
        }
        else
        {
            //-> 如果到达上限
            if (this._data.IsMaxLv)
            {
                this._txtParts.gameObject.SetActive(false);
                this._txtMaxLv.gameObject.SetActive(true);

                this._txtMaxLv.text = LanguageManager.Instance.GetValue(1007026);
            }
            else
            {
                this._txtParts.gameObject.SetActive(true);
                this._txtMaxLv.gameObject.SetActive(false);

                // Fragment cost of the next upgrade from the current level. Example: holding 12
                // against a cost of 10 shows both numbers, turns the text green and shows the
                // upgrade tip; holding 8 leaves it white with no tip.
                int itemCount = gunContent.UpgradeCost.GetFragmentItemCost(this._data.GunLv);
                this._txtParts.text = LanguageManager.Instance.GetValueToFormat(1007025, new string[]
                {
                    MaterialData.Count.ToString(),
                    itemCount.ToString()
                });
                if (MaterialData.Count >= itemCount)
                {
                    this._txtParts.color = COLOR_GREEN;
                    this._canUpLvTips.SetActive(true);
                }
            }

        }
    }

    public void RefreshInfo()
    {
        ShowInfo();
    }

    public void OnPreviewChange(int previewGunId)
    {
        if (previewGunId == this._data.GunId)
        {
            this._stateSelect.gameObject.SetActive(true);
        }
        else
        {
            this._stateSelect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lights the first gunLv stars white and darkens the rest. Example: gunLv 3 with five stars
    /// makes indices 0 to 2 white and 3 to 4 black; a level above the star count lights them all.
    /// </summary>
    private void ShowStar(int gunLv = 1)
    {
        for (int i = 0; i < this._levelStars.Length; i++)
        {
            if (i < gunLv)
            {
                this._levelStars[i].color = Color.white;
            }
            else
            {
                this._levelStars[i].color = Color.black;
            }
        }
    }

    private void OnBtnClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick3);

        //-> 武器配件展示:
        BaseDialog<RoomDialog>.Instance.PreviewGun(this._data.GunId);
    }
}
