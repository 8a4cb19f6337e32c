/*
 * Each frame copies buttonToObserv's interactable flag onto buttonShop, and does nothing until
 * both buttons are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class FxUnlockShop : MonoBehaviour {
    public Button buttonShop;
    public Button buttonToObserv;

    public void Update() {
        if(buttonShop == null || buttonToObserv == null) {
            return;
        }

        buttonShop.interactable = buttonToObserv.interactable;
    }
}
