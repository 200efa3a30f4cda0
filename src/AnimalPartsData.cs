/*
 * Describes one body part of an animal: its type, a damage coefficient loaded from configuration
 * and the colliders that form its hit area. Colliders are forced to be triggers and wrapped in
 * PartsCollider components, whose mesh renderers can be shown or hidden together for debugging.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sirenix.OdinInspector;

[Serializable()]
public class AnimalPartsData
{

    /// <summary>
    /// 部位
    /// </summary>
    public AnimalPartsType PartsType = AnimalPartsType.Body;

    /// <summary>
    /// 伤害系数
    /// </summary>
    [Range(0, 10)]
    public float DamageCoff = 1;

    /// <summary>
    /// 关联碰撞器
    /// </summary>
    public List<PartsCollider> PartsColliders = new List<PartsCollider>();


    public AnimalPartsData(AnimalPartsType type)
    {
        PartsType = type;
        DamageCoff = 1;
    }

    public void AddTriggerCollider(Collider colldier)
    {
        if (!colldier.isTrigger)
        {
            // As triggers, part colliders report overlaps without any physical collision response.
            colldier.isTrigger = true;
        }

        // Binds a PartsCollider to the collider's GameObject and initializes it before storing it
        // in the list.
        var component = PartsCollider.BuildBind(colldier.transform.gameObject);
        component.InitSet();

        PartsColliders.Add(component);
    }

    /// <summary>
    /// 显示碰撞体
    /// </summary>
    [Button("显示/隐藏 碰撞器渲染组件",ButtonSizes.Large)]
    void SwitchOpenOrCloseMeshRender()
    {
        if (PartsColliders.Count > 0)
        {
            // The first collider's renderer state stands for all of them: if it is visible, every
            // renderer is hidden, otherwise every one is shown, and an empty list does nothing.
            if (PartsColliders[0].MeshRender.enabled)
            {
                CloseMeshRender();
            }
            else
            {
                OpenMeshRender();
            }
        }
    }

    public void OpenMeshRender()
    {
        for (int i = 0; i < PartsColliders.Count; i++)
        {
            PartsColliders[i].OpenMeshRender();
        }
    }


    public void CloseMeshRender()
    {
        for (int i = 0; i < PartsColliders.Count; i++)
        {
            PartsColliders[i].CloseMeshRender();
        }
    }

    public void LoadConfig(AnimalAttributeContent content)
    {
        switch (PartsType)
        {
            case AnimalPartsType.Body:
                DamageCoff = content.BodyCoff;
                break;
            case AnimalPartsType.Ear:
                DamageCoff = content.EarCoff;
                break;
            case AnimalPartsType.Eye:
                DamageCoff = content.EyeCoff;
                break;                             
            case AnimalPartsType.Head:               
                DamageCoff = content.HeadCoff;
                break;                             
            case AnimalPartsType.Horn:               
                DamageCoff = content.HornCoff;
                break;                             
            case AnimalPartsType.Leg:                
                DamageCoff = content.LegCoff;
                break;                             
            case AnimalPartsType.Mouth:              
                DamageCoff = content.MouthCoff;
                break;                             
            case AnimalPartsType.Neck:               
                DamageCoff = content.NeckCoff;
                break;
            // None and any unlisted type keep the current coefficient, which is 1 from the
            // constructor unless it has been changed.
            case AnimalPartsType.None:
                break;
            default:
                break;
        }

    }
}
