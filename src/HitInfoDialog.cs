/*
 * Shows floating hit feedback. Each ShowHitInfo call takes an idle HitInfoItemComponet from a pool
 * that grows on demand, and RecycleCom returns every pooled component and empties the lists. A
 * separate HP-bar pool is searched by target first, so a target keeps the bar it already has.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HitInfoDialog : BaseDialog<HitInfoDialog>
{
    private List<HitInfoItemComponet> _listHitInfoItems = new List<HitInfoItemComponet>();
    private List<HpBarItemComponet> _listHpBarItems = new List<HpBarItemComponet>();

    public override void Init()
    {
        base.Init();

    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    /// <summary>
    /// Both pools are recycled and emptied, so later calls start from no components and create new
    /// ones.
    /// </summary>
    public override void RecycleCom()
    {
        base.RecycleCom();
        for (int i = 0; i < _listHitInfoItems.Count; i++)
        {
            _listHitInfoItems[i].Recycle();
        }
        _listHitInfoItems.Clear();
        for (int i = 0; i < _listHpBarItems.Count; i++)
        {
            _listHpBarItems[i].Recycle();
        }
        _listHpBarItems.Clear();
    }

    /// <summary>
    /// Opens the dialog if it is hidden, then shows the damage for the hit body part at hitPos on
    /// an idle or newly created item.
    /// </summary>
    public void ShowHitInfo(AnimalPartsType partsType, float damge, Vector3 hitPos, AnimalAi animal, float lastHpPer, float curHpPer)
    {
        if (!IsVisble)
        {
            Show();
        }

        HitInfoItemComponet hitInfoCom = GetUsableHitInfoCom();
        hitInfoCom.SetVisble(true);
        hitInfoCom.ShowInfo(partsType, damge, hitPos);
    }

    /// <summary>
    /// Returns the first item whose IsUsed is false; if all are busy, it creates one under the
    /// panel and adds it to the pool.
    /// </summary>
    private HitInfoItemComponet GetUsableHitInfoCom()
    {
        for (int i = 0; i < _listHitInfoItems.Count; i++)
        {
            if (!_listHitInfoItems[i].IsUsed) return _listHitInfoItems[i];
        }
        HitInfoItemComponet com = new HitInfoItemComponet(UIComType.HitInfoItem, PanelTran);
        _listHitInfoItems.Add(com);
        return com;
    }

    /// <summary>
    /// Prefers a bar already in use for the same target, then any idle bar, and otherwise creates
    /// and pools a new one.
    /// </summary>
    private HpBarItemComponet GetUsableHpBarCom(Transform target)
    {
        for (int i = 0; i < _listHpBarItems.Count; i++)
        {
            if (_listHpBarItems[i].IsUsed && target == _listHpBarItems[i].Target)
                return _listHpBarItems[i];
        }

        for (int i = 0; i < _listHpBarItems.Count; i++)
        {
            if (!_listHpBarItems[i].IsUsed)
                return _listHpBarItems[i];
        }
        HpBarItemComponet com = new HpBarItemComponet(UIComType.HpBarItem, PanelTran);
        _listHpBarItems.Add(com);
        return com;
    }
}
