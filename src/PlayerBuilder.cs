/*
 * Spawns the player character for a level. It loads the character prefab named by the gun's
 * content, skins the gun and attaches the saved sight and muzzle parts under their mount points.
 * It then registers the character with PlayerData, places it on the spawn point and starts it for
 * play.
 */
using UnityEngine;

public class PlayerBuilder
{
    /// <summary>
    /// 创造玩家角色
    /// </summary>
    public void BuildPlayer(GenericPoint genericPoint, int gunId)
    {
        // The save data, the content and the character are all looked up by the gunId parameter.
        GunData gunData = SaveDataManager.Instance.FindGunData(gunId);
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        CharacterData characterData = CreateCharacter(gunId);
        characterData.GunSkin.SetSkin(gunContent.GunTexturePath);

        // Sight and muzzle attachments follow the same steps: load the prefab under its mount, set
        // its layer, activate it, zero its local position and rotation so it sits on the mount,
        // then apply the part's texture.
        if (gunData.HaveEuipSight)
        {
            SightingContent equipSightContent = UtilsTools.FindSightingContent(gunData.EquipSightId);
            GameObject objSight = UtilsTools.LoadGameObject(equipSightContent.PrefabPath, characterData.PlayerController.SightPos);
            UtilsTools.SetLayer(objSight, 9);
            objSight.SetActive(true);
            objSight.transform.localPosition = Vector3.zero;
            objSight.transform.localEulerAngles = Vector3.zero;
            SightSkin sightSkinIns = SightSkin.BuildBind(objSight);
            sightSkinIns.SetSkin(equipSightContent.TexturePath);
        }

        if (gunData.HaveEquipMuzzleParts)
        {
            MuzzlePartsContent equipMuzzlePartsContent = UtilsTools.FindMuzzlePartsContent(gunData.EquipMuzzlePartsId);
            GameObject objMuzzleParts = UtilsTools.LoadGameObject(equipMuzzlePartsContent.PrefabPath, characterData.PlayerController.SilencerPos);
            UtilsTools.SetLayer(objMuzzleParts, 9);
            objMuzzleParts.SetActive(true);
            objMuzzleParts.transform.localPosition = Vector3.zero;
            objMuzzleParts.transform.localEulerAngles = Vector3.zero;
            MuzzlePartsSkin muzzlePartsSkinIns = MuzzlePartsSkin.BuildBind(objMuzzleParts);
            muzzlePartsSkinIns.SetSkin(equipMuzzlePartsContent.TexturePath);
        }

        // Registered before placement and InitForPlay, so PlayerData.CurCharacterData already
        // holds this character during those steps.
        PlayerData.Instance.SetCurCharacterData(characterData);
        characterData.transform.position = genericPoint.transform.position;
        characterData.transform.rotation = genericPoint.transform.rotation;

        // The character is set active only after its move limits and pose are set, and InitForPlay
        // runs last, on the active object.
        characterData.PlayerController.LimitMoveArea(genericPoint);
        characterData.gameObject.SetActive(true);

        characterData.InitForPlay(gunContent);
    }

    /// <summary>
    /// 创建一个角色，返回其角色数据类
    /// </summary>
    public static CharacterData CreateCharacter(int gunId)
    {
        // Both overloads resolve to the prefab at CharacterPath; the gun-id overload first looks
        // up the content.
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        return CreateCharacter(gunContent);
    }

    /// <summary>
    /// 创建一个角色，返回其角色数据类
    /// </summary>
    public static CharacterData CreateCharacter(GunContent characterContent)
    {
        GameObject obj = UtilsTools.LoadGameObject(characterContent.CharacterPath);
        return obj.GetComponent<CharacterData>();
    }
}
