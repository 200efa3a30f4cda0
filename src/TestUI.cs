/*
 * UI test: preloads the room dialog on start, shows the main menu on A, and on D opens the
 * parts-reward dialog with three sample rewards.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestUI : MonoBehaviour
{
    void Start()
    {
        BaseDialog<RoomDialog>.Instance.PreLoad() ;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            BaseDialog<MainMenuDialog>.Instance.Show();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            // A fresh list is built on every D press, and each DropReward takes two integers.
            List<DropReward> dropRewards = new List<DropReward>();
            DropReward dropReward = new DropReward(2001004, 3);
            dropRewards.Add(dropReward);
            dropReward = new DropReward(2101003, 2);
            dropRewards.Add(dropReward);
            dropReward = new DropReward(2201001, 5);
            dropRewards.Add(dropReward);
            BaseDialog<GetPartsDialog>.Instance.ShowGetParts(dropRewards);

        }
    }
}
