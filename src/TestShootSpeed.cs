/*
 * Measures fire rate: an inspector button takes the game dialog's ShootControl and resets the
 * counters, then each frame lets it count shots for 60 seconds and logs the total.
 */
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// 测试-射速
/// </summary>
public class TestShootSpeed : MonoBehaviour
{
    public float ShootTime;
    public ShootControl ShootControl;
    public bool IsOpenTest;
    public int ShootCount;
    void Start()
    {

    }

    void Update()
    {
        if (!IsOpenTest)
            return;
        ShootTime += Time.deltaTime;
        // Time accumulates from deltaTime, so the test ends on the first frame after 60 seconds.
        if (ShootTime > 60)
        {
            //停止统计
            StopTest();
            return;
        }
        if (IsOpenTest)
        {
            // ShootCount is passed by ref so the call can update the running total.
            ShootControl.TestShootSpeed(ref ShootCount);
        }
    }

    /// <summary>
    /// 开启测试射速
    /// </summary>
    [Button("开启测试射速")]
    private void OpenTestShootSpeed()
    {
        ShootControl = BaseDialog<GameDialog>.Instance.ShootControl;
        ShootTime = 0;
        IsOpenTest = true;
        ShootCount = 0;
    }

    /// <summary>
    /// 停止测试
    /// </summary>
    private void StopTest()
    {
        IsOpenTest = false;
        Debug.Log("1分钟执行了" + ShootCount + "射击");
    }
}
