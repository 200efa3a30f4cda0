/*
 * Singleton registry of animals grouped by AnimalType. Animals join from AnimalAi.InitSetCom, and
 * the monitor then broadcasts shooting noise to each of them and reports the highest alert among
 * them as a fraction from 0 to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalMonitor : BaseSinglton<AnimalMonitor>
{
    public Dictionary<AnimalType, List<AnimalAi>> DicAnimals = new Dictionary<AnimalType, List<AnimalAi>>();

    public override void Init()
    {
        base.Init();
    }

    public override void Build()
    {
        base.Build();
    }

    public void JoinToMonitor(AnimalAi animalAi)
    {
        AddAnimalAiToDic(animalAi);
    }

    public void RemoveFormrMonitor(AnimalAi animalAi)
    {
        RemoveAniamalFromDic(animalAi);
    }

    public void ClearMonitorData()
    {
        ClearDic();
    }


    void AddAnimalAiToDic(AnimalAi animalAi)
    {
        if (DicAnimals.ContainsKey(animalAi.AnimalType))
        {
            // There is no duplicate check, so an animal joined twice is listed twice and receives
            // each noise twice.
            DicAnimals[animalAi.AnimalType].Add(animalAi);
        }
        else
        {
            var list = new List<AnimalAi>();
            list.Add(animalAi);
            DicAnimals.Add(animalAi.AnimalType, list);
        }
    }

    void RemoveAniamalFromDic(AnimalAi animalAi)
    {
        if (!DicAnimals.ContainsKey(animalAi.AnimalType))
        {
            return;
        }

        // List.Remove drops only the first matching entry, and an unknown type or an absent animal
        // is ignored.
        DicAnimals[animalAi.AnimalType].Remove(animalAi);
    }


    void ClearDic()
    {
    }

    /// <summary>
    /// 发送噪声
    /// </summary>
    /// <param name="noise"></param>
    /// <param name="noiseLoacation"></param>
    public void SendShootNoiseToAnimals(float noise, Vector3 noiseLoacation)
    {
        foreach (var list in DicAnimals.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Dead animals are still visited, and AnimalAi.ReceiveNoise itself ignores them.
                list[i].ReceiveNoise(noise, noiseLoacation);
            }
        }
    }

    /// <summary>
    /// 获取当前最大警觉
    /// </summary>
    /// <returns></returns>
    public float GetMaxAlertPercentInAnimals()
    {
        var value = 0f;

        foreach (var list in DicAnimals.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {

                if (list[i].Attribute.AlertValue > value)
                {
                    value = list[i].Attribute.AlertValue;
                }
            }
        }

        // The maximum over all lists divided by 100: a highest alert of 75 returns 0.75, and an
        // empty monitor returns 0.
        return value / AnimalAttribute.ALERT_FULL_VALUE;
    }
}
