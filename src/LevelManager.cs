/*
 * Persistent manager that remembers which level and gun the player entered with and loads the
 * level scene. Entry goes through EnterLevel, which stores the level id and the saved equipped gun
 * id, then loads the forest map scene. CostEnterLevel first deducts the level's energy cost when
 * the save holds enough, and restart looks the current level up again by its stored id.
 */
using SceneMoudle;
using UnityEngine;

/// <summary>
/// 主菜单关卡管理类
/// </summary>
public class LevelManager : BaseSinglton<LevelManager>
{
    /// <summary>
    /// These defaults apply until SetEnterLevelConfig is first called.
    /// </summary>
    private int _selectGunId = 100301;
    private int _levelId = 1001;

    public int SelectGunId
    {
        get { return _selectGunId; }
        private set { _selectGunId = value; }
    }

    public int LevelId
    {
        get { return _levelId; }
        private set { _levelId = value; }
    }

    public override void Init()
    {
        base.Init();
        // Kept across scene loads so the stored ids survive the switch into the level scene.
        DontDestroyOnLoad(gameObject);
    }
        
    public override void Build()
    {
        base.Build();
    }

    /// <summary>
    /// 设置进入关卡配置
    /// </summary>
    public void SetEnterLevelConfig(int levelId, int selectGun)
    {
        SelectGunId = selectGun;
        LevelId = levelId;
    }


    /// <summary>
    /// 耗费体力进入关卡
    /// </summary>
    public void CostEnterLevel(LevelContent levelContent)
    {
        // Energy is deducted only when enough remains; with too little, the level is still entered
        // without any deduction.
        if (CheckCost(levelContent))
        {
            SaveDataManager.Instance.CutEnergy(levelContent.CostEnery);
        }

        EnterLevel(levelContent); 
    }

    /// <summary>
    /// 不消耗体力进入关卡
    /// </summary>
    public void FreeEnterLevel(LevelContent levelContent)
    {
        EnterLevel(levelContent); 
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    private void EnterLevel(LevelContent content)
    {
        SetEnterLevelConfig(content.Id, SaveDataManager.Instance.EquipGunId);
        SceneManager.Instance.LoadSceneBySceneName("Map_Forest");
    }

    /// <summary>
    /// 检测是否够进入
    /// </summary>
    private bool CheckCost(LevelContent levelContent)
    {
        return SaveDataManager.Instance.Energy >= levelContent.CostEnery;
    }

    /// <summary>
    /// 检测能否重启关卡
    /// </summary>
    /// <param name="costEnergy">消耗体力</param>
    /// <returns></returns>
    public bool CanRestartLevel(out int costEnergy)
    {
        LevelContent levelContent = UtilsTools.FindLevelContent(_levelId);
        // costEnergy is filled whether or not the check passes.
        costEnergy = levelContent.CostEnery;
        return CheckCost(levelContent);
    }

    /// <summary>
    /// 重启关卡
    /// </summary>
    public void RestartLevel()
    {
        LevelContent levelContent = UtilsTools.FindLevelContent(_levelId);
        CostEnterLevel(levelContent);
    }

    public void GiveUpLevel()
    {
        SceneManager.Instance.LoadSceneBySceneName("MainMenu");
    }

    public void InitializerLevel()
    {
        
    }
    
   
}
