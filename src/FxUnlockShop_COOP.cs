/*
 * Each frame makes buttonShop interactable only while objectToObserv's own activeSelf flag is set,
 * skipping frames while either is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class FxUnlockShop_COOP : MonoBehaviour {
    public Button buttonShop;
    public GameObject objectToObserv;

    public void Update() {
        if(buttonShop == null || objectToObserv == null) {
            return;
        }
        
        buttonShop.interactable = objectToObserv.activeSelf;
    }
} 
