/*
 * Checks framework parts, each test in a fresh world: a timer delay and a cleared one, how long
 * the inform note stays, the order of a dialog's hooks and that its singleton lives on, and that
 * every dialog type opens. OrderDialog logs each hook together with the panel's visibility, so one
 * list pins both the order and when the panel turns on or off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    /// <summary>
    /// Records each hook with whether its panel was showing ("+") or not ("-") when it ran.
    /// </summary>
    private class OrderDialog : BaseDialog<OrderDialog>
    {
        public readonly List<string> Calls = new List<string>();

        private void Add(string hook)
        {
            Calls.Add(hook + (PanelGo.activeSelf ? "+" : "-"));
        }

        public override void Init()
        {
            Add("Init");
        }
        public override void CanvasShowLogic()
        {
            Add("CanvasShowLogic");
            base.CanvasShowLogic();
        }
        public override void AfterShow()
        {
            Add("AfterShow");
        }
        public override void CanvasHideLogic()
        {
            Add("CanvasHideLogic");
            base.CanvasHideLogic();
        }
        public override void AfterHide()
        {
            Add("AfterHide");
        }
    }

    [Fact]
    public void ADelayRunsOnceAndAClearedOneNever()
    {
        int fired = 0;
        int cleared = 0;
        TimerManager.Instance.AddDelayInvoke(0.5f, () => fired++);
        // ClearHandle on the returned handle cancels this delay before it is due, so cleared must
        // stay 0.
        TimerManager.Instance.AddDelayInvoke(0.5f, () => cleared++).ClearHandle();
        // 0.4 s is short of the 0.5 s delay; the next 2 s pass it, and fired must end at exactly
        // 1.
        Engine.RunFor(0.4f);
        Assert.Equal(0, fired);
        Engine.RunFor(2f);
        Assert.Equal(1, fired);
        Assert.Equal(0, cleared);
    }

    [Fact]
    public void ANoteStaysItsTimeFromTheLastMessage()
    {
        const string note = "UIRoot/InformDialog/TxtInfo \"暂不可用\"";
        StartGame(6f);
        Type("tap " + MENU + "BtnPlay", "wait 1", "tap UIRoot/SelectLevelDialog/TopMenu/BtnMoney");
        Assert.Contains(note, Screen());
        // The second note clears the first one's hide, due 2 s after the first tap.
        Type("wait 1.5", "tap UIRoot/SelectLevelDialog/TopMenu/BtnEnergy", "wait 1");
        Assert.Contains(note, Screen());
        // The second tap came about 1.5 s after the first, so its hide is due near 3.5 s; the
        // waits bring the clock to about 3.7 s.
        Type("wait 1.2");
        Assert.DoesNotContain("UIRoot/InformDialog", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void ADialogInitsOnceAndShowsAndHidesInOrder()
    {
        OrderDialog dialog = OrderDialog.Instance;
        dialog.Show();
        dialog.Hide();
        Assert.Same(dialog, OrderDialog.Instance);
        dialog.Show();
        // Init runs only on the first Show. Each show hook runs before the panel is on and
        // AfterShow after it; hiding runs the other way round.
        Assert.Equal(new[] { "Init-", "CanvasShowLogic-", "AfterShow+", "CanvasHideLogic+", "AfterHide-", "CanvasShowLogic-", "AfterShow+" }, dialog.Calls);
    }

    [Fact]
    public void EveryDialogOfTheGameOpensAndClosesOnTheBlankPrefabs()
    {
        StartGame(6f);
        List<System.Type> dialogs = typeof(BaseDialog<>).Assembly.GetTypes()
            .Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BaseDialog<>)).ToList();
        Assert.Equal(22, dialogs.Count);
        foreach (System.Type type in dialogs)
        {
            IBaseDialog dialog = (IBaseDialog)type.BaseType.GetProperty("Instance").GetValue(null);
            dialog.Show();
            Engine.Frame();
            Assert.True(dialog.PanelGo.activeInHierarchy, type.Name);
            dialog.Hide();
            Engine.Frame();
        }
        AssertNoErrors();
    }
}
