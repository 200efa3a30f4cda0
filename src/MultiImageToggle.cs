using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toggle drawn by two image groups: Background/StateOn shows while it is on and
/// Background/StateOff while it is off.
/// </summary>
public class MultiImageToggle : Toggle
{
    private const string STATE_ON_PATH = "Background/StateOn";
    private const string STATE_OFF_PATH = "Background/StateOff";

    private GameObject _stateOn;
    private GameObject _stateOff;

    private void LateUpdate()
    {
        if (_stateOn == null)
        {
            _stateOn = transform.Find(STATE_ON_PATH).gameObject;
            _stateOff = transform.Find(STATE_OFF_PATH).gameObject;
        }
        _stateOn.SetActive(isOn);
        _stateOff.SetActive(!isOn);
    }
}
