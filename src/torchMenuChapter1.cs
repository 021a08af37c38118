/*
 * Menu for choosing the torch light colour, with some torches sold as in-app products. Each Torch
 * pairs an IAP key with a PlayerPrefs key whose presence marks it owned; open() shows the price
 * tag only for torches without that key, and torchSelect either applies an owned torch or starts
 * its purchase. A purchase event marks the matching torch owned, selects it and refreshes the
 * menu, while a restore only marks it owned. Torch index 3 also switches on night vision by
 * turning off direct rendering and enabling the colour-correction and noise effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class torchMenuChapter1 : MonoBehaviour {

    public GameObject elements;
    public Light torchLight;

    public List<Torch> torches = new List<Torch>();

    /// <summary>
    /// makeAvailable stores 1 under ppKey; the rest of the menu checks only whether that key
    /// exists.
    /// </summary>
    [System.Serializable]
    public struct Torch
    {
        public string iapKey;
        public string ppKey;

        public Transform priceTag;
        public Color color;

        public void makeAvailable(bool _isAvailable = true)
        {
			PlayerPrefs.SetInt(ppKey, 1);
        }
    }

    private void OnEnable()
    {
        InAppBridge.productPurchased += torchMayHaveBeenPurchased;
        InAppBridge.productPurchaseRestored += torchMayHaveBeenRestored;
    }

    private void OnDisable()
    {
        InAppBridge.productPurchased -= torchMayHaveBeenPurchased;
        InAppBridge.productPurchaseRestored -= torchMayHaveBeenRestored;
    }

    private void Start()
    {
        // The first torch is marked owned at start, so its price tag is hidden whenever open()
        // runs afterwards.
        torches[0].makeAvailable();
    }

    public void open()
    {
        elements.SetActive(true);
        for (int i = 0; i < torches.Count; i++)
        {
            if (PlayerPrefs.HasKey(torches[i].ppKey))
            {
                // Owned torches are written to PlayerPrefs again on each open.
                torches[i].makeAvailable();
                torches[i].priceTag.gameObject.SetActive(false);
            }
            else
            {
                torches[i].priceTag.gameObject.SetActive(true);
            }
        }
    }

    public void close(){
        elements.SetActive(false);
    }

    public UnityStandardAssets.ImageEffects.ColorCorrectionCurves[] ccc;
    public UnityStandardAssets.ImageEffects.NoiseAndScratches[] ns;

    /// <summary>
    /// A torch that is not owned and has an empty iapKey does nothing when selected.
    /// </summary>
    public void torchSelect(int torchIndex)
    {
        if (PlayerPrefs.HasKey(torches[torchIndex].ppKey))
        {
            setTorch(torchIndex);
        }
        else if (!string.IsNullOrEmpty(torches[torchIndex].iapKey))
        {
            Root.ins.inApp.purchase(torches[torchIndex].iapKey);
        }
    }

    public void setTorch(int index){
        torchLight.color = torches[index].color;
        // Index 3 turns night vision on; every other index turns it off.
        if(index==3){
            toggleNightVision(true);
        }
        else{
            toggleNightVision(false);
        }
    }

    public void torchMayHaveBeenPurchased(InAppBridge.product productPurchased)
    {
        for (int i = 0; i < torches.Count; i++)
        {
            if (productPurchased.key == torches[i].iapKey)
            {
                torches[i].makeAvailable();
                // After makeAvailable the key exists, so torchSelect applies the torch rather than
                // buying it again.
                torchSelect(i);
                open();
                break;
            }
        }
    }

    public void torchMayHaveBeenRestored(InAppBridge.product productPurchased)
    {
        for (int i = 0; i < torches.Count; i++)
        {
            if (productPurchased.key == torches[i].iapKey)
            {
                torches[i].makeAvailable();
                break;
            }
        }
    }

    private void toggleNightVision(bool activate=true){
        if(activate){
            Root.ins.CB_SC.directRender=false;
            // ccc and ns share one index bounded by ccc.Length, so ns needs at least as many
            // entries as ccc.
            for(int i=0;i<ccc.Length;i++){
                ccc[i].enabled=true;
                ns[i].enabled=true;
            }
        }
        else{
            Root.ins.CB_SC.directRender=true;
            for(int i=0;i<ccc.Length;i++){
                ccc[i].enabled=false;
                ns[i].enabled=false;
            }
        }
    }

}
