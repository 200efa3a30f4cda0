/*
 * Draws one level marker on a map. SetCom binds a MapPoint and its LevelData, wires the select
 * button and redraws the marker. The redraw sets the level number, shows or hides the unlocked
 * content, and places the marker over the point through the UI camera, or hides it when the point
 * is out of view. The selection animation is driven by SelectLevelDialog's current level and its
 * one-time intro flag. SortByMapPoint orders markers by point id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelItemComponet : BaseComponet
{
    public LevelItemComponet(UIComType type, Transform father) 
        :base( type,  father)
    {
    }

    private const string ANIM_BOOL_IS_SELECT = "IsSelect";
    private const string ANIM_TRIGGET_IN = "Trigger_In";

    private Text _txtNum;
    private MultiImageButton _btnSelect;
    private MapPoint _mapPoint;
    private CanvasGroup _canvasGroup;
    private LevelData _data;
    private LevelContent _levelContent;
    private Animator _anim;
    private CanvasGroup _stateUnlockCanvasGroup;

    public MapPoint MapPoint
    {
        get
        {
        	return _mapPoint;
        }
    }

    public override void Init()
    {
        base.Init();
        _txtNum = ComTran.Find("StateUnlock/Bottom/TxtValue").GetComponent<Text>();
        _btnSelect = ComTran.Find("StateUnlock/Bottom").GetComponent<MultiImageButton>();
        _canvasGroup = ComTran.GetComponent<CanvasGroup>();
        _stateUnlockCanvasGroup = ComTran.Find("StateUnlock").GetComponent<CanvasGroup>();
        _anim = ComTran.GetComponent<Animator>();
    }

    public void SetCom(MapPoint point, LevelData levelData)
    {
        // Clearing first means a pooled marker that is rebound to another level keeps a single
        // click handler.
        _btnSelect.onClick.RemoveAllListeners();
        _btnSelect.onClick.AddListener(()=>
            {
                this.OnBtnClick(_btnSelect);
            }
        );
        _mapPoint = point;
        _data = levelData;
        _levelContent = _data.LevelContent;
        
        ShowInfo();
    }


    private void ShowInfo()
    {
        // Runs on every rebind, so the animator follows the dialog's current selection before the
        // lock state is applied.
        ShowSelectTip();


        _txtNum.text = _levelContent.LevelNum.ToString();

        if (_data.Unlock)
        {
            StateUnlock();
        }
        else
        {
            StateLock();
        }
        SyncPointPos();
    }

    private void SyncPointPos()
    {
        Vector3 p;
        // p is passed on even when the point is off screen; in that case the overload ignores it
        // and only hides the marker.
        if(_mapPoint.CheckInCameraView(out p))
        {
            SyncPointPos(true, p);
        }
        else
        {
            SyncPointPos(false, p);
        }
    }

    public void SyncPointPos(bool isInScreen, Vector3 screenPos)
    {
        if(isInScreen)
        {
            Show();
            Vector3 wp = UIManager.Instance.UiCamera.ScreenToWorldPoint(screenPos);
            ComTran.position = wp;
        }
        else
        {
            // Hiding only zeroes alpha: the object stays active and blocksRaycasts is left as it
            // was.
            Hide();
        }
    }

    public override void Recycle()
    {
        base.Recycle();
        _mapPoint = null;
    }


    private void Show()
    {
        _canvasGroup.alpha = 1f;
    }

    private void Hide()
    {
        _canvasGroup.alpha = 0f;
    }


    private void OnBtnClick(Button btn)
    {
        if(btn == _btnSelect)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1, 0f);
            BaseDialog<SelectLevelDialog>.Instance.SelectLevel(_data);
        }
    }


    public void UnUsed()
    {
        Hide();
        // Unlike Hide, this also turns visibility off through SetVisble and drops the map point,
        // so SortByMapPoint cannot compare this marker afterwards.
        SetVisble(false);
        _mapPoint = null;
    }


    public void StateUnlock()
    {

        _stateUnlockCanvasGroup.alpha = 1f;
        _stateUnlockCanvasGroup.blocksRaycasts = true;
    }


    public void StateLock()
    {

        // Zero alpha plus no raycasts hides the unlocked content and keeps its select button from
        // receiving clicks.
        _stateUnlockCanvasGroup.alpha = 0f;
        _stateUnlockCanvasGroup.blocksRaycasts = false;
    }

    public void WhenSelectLevelIdChange()
    {
        ShowSelectTip();
    }

    private void ShowSelectTip()
    {
        if(BaseDialog<SelectLevelDialog>.Instance.CurSelectLevelData == _data)
        {
            // The first selected marker to run while LevelItemHadPlayIn is false fires the In
            // trigger and reports back, so later refreshes only set the selected bool.
            if(BaseDialog<SelectLevelDialog>.Instance.LevelItemHadPlayIn)
            {
                PlaySelect();
            }
            else
            {
                PlayIn();
                BaseDialog<SelectLevelDialog>.Instance.LevelItemJumpShowDone();
            }
        }
        else
        {
            StopAnim();
        }
    }

    private void StopAnim()
    {
        _anim.SetBool(ANIM_BOOL_IS_SELECT, false);
        // Resetting the trigger keeps an In that was set but not yet consumed from firing after
        // deselection.
        _anim.ResetTrigger(ANIM_TRIGGET_IN);
    }

    private void PlaySelect()
    {
        _anim.SetBool(ANIM_BOOL_IS_SELECT, true);
        _anim.ResetTrigger(ANIM_TRIGGET_IN);
    }

        private void PlayIn()
    {
        _anim.SetBool(ANIM_BOOL_IS_SELECT, true);
        _anim.SetTrigger(ANIM_TRIGGET_IN);
    }


    public class SortByMapPoint : IComparer<LevelItemComponet> 
    {

        /// <summary>
        /// Orders by map point id, ascending; both markers need a MapPoint, which Recycle and
        /// UnUsed clear.
        /// </summary>
        public int Compare(LevelItemComponet x, LevelItemComponet y)
        {
            return x.MapPoint.PointId.CompareTo(y.MapPoint.PointId);
        }
    }
}
