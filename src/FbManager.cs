/*
 * Keeps one persistent Facebook SDK helper that initializes the SDK once, activates the app when
 * initialization completes, and logs in-app purchases.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FbManager : MonoBehaviour
{
    private static FbManager instance = null;
    public static FbManager Instance {
        get { return instance; }
    }

    bool mIsFaceBookActivation = false;

    Facebook.Unity.HideUnityDelegate OnHideUnity;

    void Awake() {
        if (instance) {
            DestroyImmediate(this.gameObject);
            return;
        } else {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start() {
        InitFacebook();
    }

    // Init Facebook.
    public void InitFacebook() {
        // The flag is set before FB.Init, so later calls do nothing even while initialization is
        // still pending.
        if (mIsFaceBookActivation == false) {
            Debug.Log("Try Fb Init");
            mIsFaceBookActivation = true;
            Facebook.Unity.FB.Init(this.OnInitComplete, this.OnHideUnity);
        }
    }

    // When complete Init Facebook, ActivateApp
    private void OnInitComplete() {
        Debug.Log("Fb Activation");
        Facebook.Unity.FB.ActivateApp();
    }

    public void InAppFaceBookTracking(string id, string price) {
        try {
            Debug.Log("InAppFaceBookTracking");
            Dictionary<string, object> tracking = new Dictionary<string, object>();
            tracking["PurchasedItem"] = id;
            tracking["Price"] = price;

            // price is parsed with the device culture. If parsing or logging throws, a zero-value
            // KRW purchase with no parameters is logged instead.
            Facebook.Unity.FB.LogPurchase(float.Parse(price), "KRW", tracking);
        } catch (Exception e) {
            Debug.Log("InAppFaceBookTracking Exception : " + e);
            Facebook.Unity.FB.LogPurchase(0f, "KRW", null);
        }
    }
}
