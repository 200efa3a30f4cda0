/*
 * Fills a gun info panel: the constructor binds the name, suffix, level stars and seven property
 * rows under a root transform once. Each Preview method then writes the name and stars from
 * GunData and has every property row show its value, either plain or with a sight or muzzle part
 * previewed by id. The three Preview methods differ only in which row method they call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiGunInfo
{
    Transform _root;

    GameObject _obj;

    Text _txtName;
    Text _txtSuffix;
    /// <summary>
    /// One Image per child of LevelStar/LevelStarList, in child order; the number of children sets
    /// the maximum shown level.
    /// </summary>
    List<Image> _imgLevelStarsList = new List<Image>();

    /// <summary>
    /// Rows in the order they are added in Init, each tied to one property type.
    /// </summary>
    List<UiGunPropertyInfo> _listPrepertyInfo = new List<UiGunPropertyInfo>();

    public UiGunInfo(Transform root)
    {
        _root = root;
        Init();
    }

    void Init()
    {
        _obj = _root.gameObject;

        // Every path must exist under root: Find returns null and the GetComponent call that
        // follows throws.
        Transform levelStars = _root.Find("LevelStar/LevelStarList");

        foreach (Transform item in levelStars)
        {
            _imgLevelStarsList.Add(item.GetComponent<Image>());
        }

        _txtName = _root.Find("TxtName").GetComponent<Text>();
        _txtSuffix = _root.Find("TxtStyle").GetComponent<Text>();


        UiGunPropertyInfo info = null;

        // Seven rows, each bound to its named child object under AttributeList and given the
        // property type that row shows.
        info = new UiGunPropertyInfo(_root.Find("AttributeList/PowerValue"), UiGunPropertyType.Power);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/AccurateValue"), UiGunPropertyType.Accurate);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/StabilityValue"), UiGunPropertyType.Stability);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/SpeedValue"), UiGunPropertyType.FiringRate);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/NoiseValue"), UiGunPropertyType.Noise);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/SightValue"), UiGunPropertyType.SightRange);
        _listPrepertyInfo.Add(info);

        info = new UiGunPropertyInfo(_root.Find("AttributeList/MagazineValue"), UiGunPropertyType.MagazineSize);
        _listPrepertyInfo.Add(info);

    }

    //预览
    public void PreviewGun(GunData data)
    {
        // The top info is the same for every preview; only the property rows change.
        ShowTopInfo(data);
        ShowGunPropertysInfo(data);
    }

    public void PreviewSight(GunData gunData, int sightid)
    {
        ShowTopInfo(gunData);
        ShowGunPropertysInfoWithSightPreview(gunData, sightid);
    }

    public void PreviewMuzzleParts(GunData gunData, int muzzlePartsId)
    {
        ShowTopInfo(gunData);
        ShowGunPropertysInfoWithMuzzlePartsPreview(gunData, muzzlePartsId);
    }

    void ShowTopInfo(GunData data)
    {
        GunContent gunContent = UtilsTools.FindGunContent(data.GunId);
        // The localized name is split by FormatEquipNameStr into the two out values written to the
        // name and suffix texts.
        string content = LanguageManager.Instance.GetValue(gunContent.NameId);

        string mainContent = string.Empty;
        string aliasContent = string.Empty;

        UtilsTools.FormatEquipNameStr(content, out mainContent, out aliasContent);


        _txtName.text = mainContent;
        _txtSuffix.text = aliasContent;

        ShowGunLevelStar(data.GunLv);
    }

    /// <summary>
    /// ShowGunLevelStar.
    /// </summary>
    void ShowGunLevelStar(int gunLv)
    {
        // Example: with five stars and gunLv 3, stars 0 to 2 turn white and 3 to 4 black; a level
        // of 0 or less turns them all black, and one above the count turns them all white.
        for (int i = 0; i < _imgLevelStarsList.Count; i++)
        {

            if (i < gunLv)
            {
                _imgLevelStarsList[i].color = Color.white;
            }
            else
            {
                _imgLevelStarsList[i].color = Color.black;
            }
        }
    }

    void ShowGunPropertysInfo(GunData gunData)
    {
        // Each row reads its own property from gunData, so the loop needs no knowledge of the
        // property types.
        for (int i = 0; i < _listPrepertyInfo.Count; i++)
        {
            _listPrepertyInfo[i].ShowInfo(gunData);
        }
    }

    void ShowGunPropertysInfoWithSightPreview(GunData gunData, int sightId)
    {
        for (int i = 0; i < _listPrepertyInfo.Count; i++)
        {
            // The sight id goes to every row, and each row decides how the previewed sight changes
            // its own value.
            _listPrepertyInfo[i].ShowInfoWithSightPreview(gunData, sightId);
        }
    }

    void ShowGunPropertysInfoWithMuzzlePartsPreview(GunData gunData, int muzzlePartsId)
    {
        for (int i = 0; i < _listPrepertyInfo.Count; i++)
        {
            _listPrepertyInfo[i].ShowInfoWithMuzzlePartsPreview(gunData, muzzlePartsId);
        }
    }

}
