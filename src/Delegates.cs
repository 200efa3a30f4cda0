/*
 * Declares the callback delegate types used across the program: asset-load and instantiate
 * completion, button clicks, value and condition changes, pool recycling, AI events and shooting.
 */
using UnityEngine;

public delegate void OnAsyncInstantiateCompleteHandle(GameObject clone);

public delegate void OnAsyncLoadAssetCompleteHandle(Object asset);

public delegate void OnBtnClickHandle();

public delegate void OnConditionStateChangedHandle();

public delegate void OnProcessChangeHandle(bool isComplete);

public delegate void OnValueChangeEventHandle();

public delegate void PoolObjRecyleHandle();

public delegate void ReceiveEventHandle(AnimalAiEventType eventType);

public delegate void ShootEventHandle();

public delegate void VoidHandle();
