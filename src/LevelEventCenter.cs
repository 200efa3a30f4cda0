/*
 * Central hub for level events. Senders call a Send method when the player dies or an animal dies,
 * escapes, is hit or is scared, and the hub forwards the call to the handlers subscribed to the
 * matching event. Each Send method checks for subscribers first, so sending with none attached
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 关卡事件监听中心
/// </summary>
public class LevelEventCenter : BaseSinglton<LevelEventCenter>
{
    public delegate void AnimalDieEventHandle(AnimalAi animalAi);

    public delegate void AnimalEscapeEventHandle(AnimalAi animalAi);

    /// <summary>
    /// Unlike the other animal events, the hit event also carries the attacker's transform.
    /// </summary>
    public delegate void AnimalBeHitEventHandle(AnimalAi animalAi, Transform attacker);

    public delegate void AnimalScareEventHandle(AnimalAi animalAi);

    public event VoidHandle OnPlayerDieEvent;
    public event AnimalDieEventHandle OnAnimalDieEvent;
    public event AnimalEscapeEventHandle OnAnimalEscapeEvent;
    public event AnimalBeHitEventHandle OnAnimalBeHitEvent;
    public event AnimalScareEventHandle OnAnimalScareEvent;

    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void SendOnPlayerDieEvent()
    {
        // Subscribers run synchronously, in subscription order, on the caller's thread.
        if (OnPlayerDieEvent != null)
        {
            OnPlayerDieEvent();
        }
    }

    /// <summary>
    /// 动物死亡
    /// </summary>
    /// <param name="animalAi"></param>
    public void SendOnAnimalDieEvent(AnimalAi animalAi)
    {
        if (OnAnimalDieEvent != null)
        {
            OnAnimalDieEvent(animalAi);
        }
    }

    /// <summary>
    /// 动物逃跑
    /// </summary>
    /// <param name="animalAi"></param>
    public void SendOnAnimalEscapeEvent(AnimalAi animalAi)
    {
        if (OnAnimalEscapeEvent != null)
        {
            OnAnimalEscapeEvent(animalAi);
        }
    }

    /// <summary>
    /// 动物被击中
    /// </summary>
    public void SendOnAnimalBeHitEvent(AnimalAi animalAi, Transform attacker)
    {
        if (OnAnimalBeHitEvent != null)
        {
            OnAnimalBeHitEvent(animalAi, attacker);
        }
    }

    /// <summary>
    /// 动物受惊
    /// </summary>
    /// <param name="animalAi"></param>
    public void SendOnAnimalScareEvent(AnimalAi animalAi)
    {
        if (OnAnimalScareEvent != null)
        {
            OnAnimalScareEvent(animalAi);
        }
    }
}
