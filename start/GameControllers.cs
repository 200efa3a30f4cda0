using UnityEngine;

/// <summary>
/// The host's part of the missing prefabs' Animator controllers: the players' guns and the pause and
/// confirm windows get an Animator whose state graph is worked out from the code that drives it,
/// with blank clips under the names the code looks up; the players also get their "Player" tag.
/// The rest of each prefab stays blank.
/// </summary>
public static class GameControllers
{
    private const string TRIGGER_FIRE = "Trigger_Fire";
    private const string TRIGGER_RELOAD = "Trigger_Reload";
    private const string OPEN_AIM = "Open_Aim";

    public static void Register()
    {
        Engine.RegisterPrefab("Character/Player_Awm", go => AddPlayer(go, Gun(true, false)));
        Engine.RegisterPrefab("Character/Player_M24", go => AddPlayer(go, Gun(true, false)));
        Engine.RegisterPrefab("Character/Player_Kar98k", go => AddPlayer(go, Gun(true, true)));
        Engine.RegisterPrefab("Character/Player_Vss", go => AddPlayer(go, Gun(false, false)));
        Engine.RegisterPrefab("UIPrefab/PauseDialog", go => AddAnimator(go, Window("UI_Pause_In", "UI_Pause_Out")));
        Engine.RegisterPrefab("UIPrefab/MakeSureDialog", go => AddAnimator(go, Window("UI_DefaultWindow_In_AC", "UI_DefaultWindow_Out_AC")));
    }

    private static void AddAnimator(GameObject go, RuntimeAnimatorController controller)
    {
        go.AddComponent<Animator>().runtimeAnimatorController = controller;
    }

    /// <summary>
    /// A player's prefab carries the "Player" tag that the animals read off their attacker.
    /// </summary>
    private static void AddPlayer(GameObject go, RuntimeAnimatorController controller)
    {
        go.tag = Tags.Player;
        AddAnimator(go, controller);
    }

    /// <summary>
    /// Stand, fire (then the bolt's ShellCase when the gun has one) back to Stand; Open_Aim opens the
    /// aim, which holds until fire, reload or closing; reload in one clip, or a round at a time.
    /// </summary>
    private static RuntimeAnimatorController Gun(bool shellCase, bool roundByRound)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        AnimatorState stand = c.AddState("Stand");
        c.defaultState = stand;
        AnimatorState fire = c.AddState("Fire");
        AnimatorState openAim = c.AddState("OpenAim");
        AnimatorState closeAim = c.AddState("CloseAim");
        AnimatorState reload = c.AddState(roundByRound ? "ReloadOpen" : "Reload");

        foreach (AnimatorState from in new[] { stand, openAim })
        {
            from.AddTransition(fire).AddCondition(AnimatorConditionMode.If, 0f, TRIGGER_FIRE);
            from.AddTransition(reload).AddCondition(AnimatorConditionMode.If, 0f, TRIGGER_RELOAD);
        }
        stand.AddTransition(openAim).AddCondition(AnimatorConditionMode.If, 0f, OPEN_AIM);
        openAim.AddTransition(closeAim).AddCondition(AnimatorConditionMode.IfNot, 0f, OPEN_AIM);
        closeAim.AddTransition(stand, true);

        if (shellCase)
        {
            AnimatorState shell = c.AddState("ShellCase");
            fire.AddTransition(shell, true);
            shell.AddTransition(stand, true);
        }
        else
        {
            fire.AddTransition(stand, true);
        }

        if (roundByRound)
        {
            AnimatorState reloadIn = c.AddState("ReloadIn");
            AnimatorState reloadInContinuous = c.AddState("ReloadInContinuous");
            AnimatorState reloadEnd = c.AddState("ReloadEnd");
            reload.AddTransition(reloadIn, true);
            foreach (AnimatorState inserting in new[] { reloadIn, reloadInContinuous })
            {
                inserting.AddTransition(reloadInContinuous, true).AddCondition(AnimatorConditionMode.If, 0f, "Trigger_ReloadIn");
                inserting.AddTransition(reloadEnd, true).AddCondition(AnimatorConditionMode.IfNot, 0f, "InInsertBullet");
            }
            reloadEnd.AddTransition(stand, true);
        }
        else
        {
            reload.AddTransition(stand, true);
        }
        return c;
    }

    /// <summary>
    /// A window's in and out clips, entered from any state by Trigger_In and Trigger_Out; Stop
    /// returns to the empty default state.
    /// </summary>
    private static RuntimeAnimatorController Window(string inClip, string outClip)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.defaultState = c.AddState("Empty");
        c.AddAnyStateTransition(c.AddState(inClip)).AddCondition(AnimatorConditionMode.If, 0f, "Trigger_In");
        c.AddAnyStateTransition(c.AddState(outClip)).AddCondition(AnimatorConditionMode.If, 0f, "Trigger_Out");
        c.AddAnyStateTransition(c.defaultState).AddCondition(AnimatorConditionMode.If, 0f, "Stop");
        return c;
    }
}
