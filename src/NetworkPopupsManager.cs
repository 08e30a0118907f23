/*
 * Shows the network-state popups through a single live instance. The progress dialog is created
 * once and reused until hidden, the retry and no-opponent notices share the retry prefab, and
 * closing the restart notice reboots the app. Loading.isNetworkPopupInProgress is true while the
 * progress dialog exists, and becomes false again when it is hidden or when the registered
 * instance is destroyed. The first instance also asks the IAP wrapper to query owned items when it
 * registers.
 */
using System;
using UnityEngine;

using Zenmetor.Localization;

public class NetworkPopupsManager : MonoBehaviour {

    public static NetworkPopupsManager Instance = null;

    public GameObject dialogNetworkProgress = null;
    private UIDialog dialogNetworkProgressInstance = null;

    public GameObject dialogNetworkRetry = null;

    public GameObject dialogIAPInProgress = null;

    public GameObject dialogNetworkRestart = null;
    private DialogOk dialogNetworkRestartInstance = null;

    void OnDestroy() {
        ADebug.Log("NetworkPopupsManager OnDestroy");
        // Only the registered instance resets the shared flag and Instance. A duplicate removed in
        // Awake leaves both alone.
        if(Instance == this) {
            Loading.isNetworkPopupInProgress = false;
            Instance = null;
        }
    }

    private void Awake() {
        if(Instance == null) {
            Instance = this;
            // Runs once, for the first instance, and only when the IAP wrapper exists.
            if(AIAP_Wrapper.Instance != null) {
                AIAP_Wrapper.Instance.QueryOwnedItems();
            }
        }
        else {
            DestroyImmediate(gameObject);
        }
    }

    public void ShowNetworkProgress() {
        // Make sure the progress dialog is only made once
        if (NetworkPopupsManager.Instance.dialogNetworkProgressInstance == null) {
            GameObject msgobj = (GameObject)Instantiate(dialogNetworkProgress);
            msgobj.transform.parent = transform;
            msgobj.transform.localPosition = Vector3.zero;
            msgobj.transform.localRotation = Quaternion.identity;
            msgobj.transform.localScale = Vector3.one;
            dialogNetworkProgressInstance = msgobj.GetComponent<UIDialog>();

            // The flag is set only when the dialog is created.
            Loading.isNetworkPopupInProgress = true;
        }

        dialogNetworkProgressInstance.Show();
    }

    public void HideNetworkProgress() {
        // Does nothing when no progress dialog exists.
        if(dialogNetworkProgressInstance != null) {
            dialogNetworkProgressInstance.Close();
            dialogNetworkProgressInstance = null;
            Loading.isNetworkPopupInProgress = false;
        }
    }

    public void ShowNetworkRetry(Action OnRetry) {
        GameObject msgobj = (GameObject)Instantiate(dialogNetworkRetry);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogOk dialog = msgobj.GetComponent<DialogOk>();
        if(dialog != null) {
            dialog.SetText(Strings.GetString("NETWORK ERROR"));
            dialog.ButtonSetText(Strings.GetString("RETRY"));
            if (OnRetry != null) {
                // OnRetry runs when the dialog closes. Without it, closing only dismisses the
                // notice.
                dialog.OnClose += OnRetry;
            }
            dialog.Show();
        }
    }

    public void ShowRandomMatchSearchFailed(Action OnButtonClicked) {
        // Reuses the retry prefab, with no-opponent text and an OK button.
        GameObject msgobj = (GameObject)Instantiate(dialogNetworkRetry);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        DialogOk dialog = msgobj.GetComponent<DialogOk>();
        if(dialog != null) {
            dialog.SetText(Strings.GetString("UNABLE TO FIND AN OPPONENT. \n WE WILL MATCH YOU AS SOON AS AN OPPONENT SHOWS UP \n \n \n"));
            dialog.ButtonSetText(Strings.GetString("OK"));
            if (OnButtonClicked != null)
            {
                dialog.OnClose += OnButtonClicked;
            }
            dialog.Show();
        }
    }

    public static void ShowNetworkRestart() {
        if(Instance != null ) {

            Instance.DoShowNetworkRestart();
        }
    }

    private void DoShowNetworkRestart() {
        GameObject msgobj = (GameObject)Instantiate(dialogNetworkRestart);
        msgobj.transform.parent = transform;
        msgobj.transform.localPosition = Vector3.zero;
        msgobj.transform.localRotation = Quaternion.identity;
        msgobj.transform.localScale = Vector3.one;
        dialogNetworkRestartInstance = msgobj.GetComponent<DialogOk>();
        if(dialogNetworkRestartInstance != null) {
            // Closing the restart notice reboots the app through AppManager.
            dialogNetworkRestartInstance.OnClose += NetworkRestartPressed;
            dialogNetworkRestartInstance.Show();
        }
    }

    private void NetworkRestartPressed() {
        AppManager.Instance.Reboot();
    }
}
