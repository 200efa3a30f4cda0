/*
 * Binds the top menu's back and money buttons. The money label is refreshed on show and again on
 * every SaveDataManager money change while the menu is shown. A back click calls the handler
 * supplied to the constructor.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiTopMenu
{
    private Transform _root;
    private GameObject _obj;

    private MultiImageButton _btnBack;

    private MultiImageButton _btnMoney;
    private Text _txtMoney;

    private MultiImageButton _btnOptions;

    private OnBtnClickHandle _backHandle;

    /// <summary>
    /// The handler is stored after Init, but the click lambdas read _backHandle only when clicked,
    /// so the order does not matter.
    /// </summary>
    public UiTopMenu(Transform root, OnBtnClickHandle backHandle)
    {
        this._root = root;
        _obj = _root.gameObject;
        Init();
        this._backHandle = backHandle;
    }

    private void Init()
    {
        _btnBack = _root.Find("BtnBack").GetComponent<MultiImageButton>();
        _btnMoney = _root.Find("BtnMoney").GetComponent<MultiImageButton>();
        _txtMoney = _root.Find("BtnMoney/TxtMoney").GetComponent<Text>();


        _btnBack.onClick.AddListener(() => OnBtnClick(_btnBack));
        _btnMoney.onClick.AddListener(() => OnBtnClick(_btnMoney));
    }

    /// <summary>
    /// Each AfterShow must be paired with AfterHide, because adding the same handler twice makes it
    /// run twice per money change.
    /// </summary>
    public void AfterShow()
    {
        RefreshMoneyInfo();
        SaveDataManager.Instance.OnMoneyValueChangeEvent+=WhenMoneyChange;
    }


    public void AfterHide()
    {
        SaveDataManager.Instance.OnMoneyValueChangeEvent -= WhenMoneyChange;
    }

    private void RefreshMoneyInfo()
    {
        _txtMoney.text = SaveDataManager.Instance.Money.ToString();
    }

    private void WhenMoneyChange()
    {
        RefreshMoneyInfo();
    }

    /// <summary>
    /// Buttons are matched by reference; the back handler is skipped when it is null.
    /// </summary>
    private void OnBtnClick(Button btn)
    {
        if (btn == _btnMoney)
        {

        }
        else if (btn == _btnBack)
        {
            if (_backHandle != null)
            {
                _backHandle();
            }

        }


    }
}
