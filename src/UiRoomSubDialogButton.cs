/*
 * Wraps one tab button of the room dialog, bound to a single RoomSubDialogType. A click plays a
 * sound and asks RoomDialog to switch to that type. OnSubDialogChange highlights the tab when the
 * given active type matches its own, and AfterShow sets its localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRoomSubDialogButton 
{
    /// <summary>
    /// Label colour for tabs that are not active; active tabs use white.
    /// </summary>
    private static Color COLOR_GRAY = new Color(134/255f, 125/255f, 118/255f);
    private Transform _root;
    private MultiImageButton _btn;
    private GameObject _redPoint;
    private Text _txtBtn;
    private RoomSubDialogType _dialogType;
    private GameObject _stateActive;

    public UiRoomSubDialogButton(Transform root, RoomSubDialogType dialogType)
    {
        this._root = root;
        this._dialogType = dialogType;
        Init();
    }

    private void Init()
    {
        _btn = _root.GetComponent<MultiImageButton>();
        // These child paths must exist under the root, or Find returns null and .gameObject
        // throws.
        _redPoint = _root.Find("Content/UITab").gameObject;
        _txtBtn = _root.Find("Content/TxtName").GetComponent<Text>();
        _stateActive = _root.Find("Content/UISelect").gameObject;

        // The listener is added once, in the constructor, so each instance handles its button for
        // its whole lifetime.
        _btn.onClick.AddListener(OnBtnClick);
    }

    public void OnSubDialogChange(RoomSubDialogType activeDialogType)
    {
        SetActiveState(activeDialogType == _dialogType);
    }

    /// <summary>
    /// The selection overlay and label colour change together, so a tab is shown either fully
    /// selected or fully unselected.
    /// </summary>
    private void SetActiveState(bool isActive)
    {
        _stateActive.SetActive(isActive);
        if (isActive)
        {
            _txtBtn.color = Color.white;
        }
        else
        {
            _txtBtn.color = COLOR_GRAY;
        }
    }

    private void OnBtnClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1, 0f);
        RoomDialog.Instance.SwitchRoomSubDialog(_dialogType);
    }

    /// <summary>
    /// Sets the label text by type; a type not listed keeps its current text.
    /// </summary>
    public void AfterShow()
    {
        switch (_dialogType)
        {
            case RoomSubDialogType.Gun:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007028);
                break;
            case RoomSubDialogType.Sight:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007029);
                break;
            case RoomSubDialogType.MuzzleParts:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007030);
                break;
            default:
                break;
        }
    }
}
