/*
 * Displays a fixed count and runs a callback supplied through SetData when the watch button is
 * clicked; ShowButton and HideButton only toggle whether the button can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ShopWatchAd : MonoBehaviour
{
    public Button watchButton;
    public Text numText;

    private Action callback;
    // Use this for initialization
    public void Start()
    {
        numText.text = "25";
    }

    public void SetData(Action action)
    {
        callback = action;
    }

    public void ShowButton()
    {
        watchButton.interactable = true;
    }

    public void HideButton()
    {
        watchButton.interactable = false;
    }

    public void OnWatchADButtonClick()
    {
        // With no callback set, a click does nothing.
        if (callback != null) {
            callback();
        }
    }
}
