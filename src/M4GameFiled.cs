/*
 * Failure popup for a minigame: Retry reports false and Skip costs 4 gold and reports true, both
 * through the callback given to ShowGameFiled.
 */
using System;
using UnityEngine;

public class M4GameFiled : MonoBehaviour
{
    private Action<bool> onCall;
    public void ShowGameFiled(Action<bool> action)
    {
        onCall = action;
        gameObject.SetActive(true);
    }

    public void Btn_Retry()
    {
        if (onCall != null)
        {
            onCall(false);
        }
        gameObject.SetActive(false);
    }

    public void Btn_Skip()
    {
        // With too little gold the popup stays open: 3 gold shows the store prompt, while 10 gold
        // drops to 6 and the popup closes.
        if (GameDataManager.Gold < 4)
        {
            Window_CW.OpenWindow().ShowGoldNotEnough();
            return;
        }

        GameDataManager.Gold -= 4;
        if (onCall != null)
        {
            onCall(true);
        }
        gameObject.SetActive(false);
    }
}
