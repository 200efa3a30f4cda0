using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void Probe()
    {
        StartGame(6f);
        TestLevel.Register(100301);
        TestLevel.Enter();
        var sb = new System.Text.StringBuilder();
        Animator anim = PlayerData.Instance.CurCharacterData.GetComponent<Animator>();
        FieldInfo st = typeof(Animator).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance);
        Device.Press("UIRoot/GameDialog/ControlGun/BtnShoot");
        Device.Release("UIRoot/GameDialog/ControlGun/BtnShoot");
        for (int i = 0; i < 20; i++)
        {
            sb.AppendLine(((AnimatorState)st.GetValue(anim))?.name + " lock=" + PlayerData.Instance.GunInfo.LockShootInput + " count=" + PlayerData.Instance.BulletInfo.CurCount + " fire=" + anim.GetFloat("Trigger_Fire"));
            if (i == 8) { Device.Press("UIRoot/GameDialog/ControlGun/BtnShoot"); Device.Release("UIRoot/GameDialog/ControlGun/BtnShoot"); }
            Engine.Frame();
        }
        System.IO.File.WriteAllText("/tmp/h13/probe.txt", string.Join("\n", Log) + "\n-----\n" + sb);
    }
}
