/*
 * Builds the SaveDataManager singleton when the scene starts.
 */
using UnityEngine;

public class TestSaveData : MonoBehaviour
{
    void Start()
    {
        SaveDataManager.Instance.Build();
    }

    void Update()
    {

    }
}
