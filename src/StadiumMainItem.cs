/*
 * Chooses between the buy view and the owned view for the stadium. Set reads the user's stadium
 * data, picks the configured stadium by its saved ID (or "1" when none is saved), and looks up the
 * FOOTBALL_STADIUM specialty pack. Refresh then activates one of the two child objects and
 * initializes its component. The handlers open the info dialog, start the store purchase for the
 * pack, or, after a purchase, reload stadium "1" and refresh.
 */
using UnityEngine;
using Zenmetor.Localization;

public class StadiumMainItem : MonoBehaviour
{
    public GameObject BuyStadiumState;
    public GameObject OwnedStadiumState;

    UserMoneyTreeStadiumData stadiumData; 
    MoneyTreeStadium activeStadium; 
    SpecialtyPack stadiumPack; 

    public void Set()
    {
        if(AppManager.Instance.Configuration.MoneyTree == null)
        {
            Debug.Log("Configuration.MoneyTree is null.");
        }
        
        UserData userData = AppManager.Instance.UserData;
        
        if(userData == null)
        {
            Debug.Log("userData is null.");
        }
        
        stadiumData = userData.UserMoneyTreeData.UserMoneyTreeStadiumData;
        string stadiumID = stadiumData.StadiumID != null ? stadiumData.StadiumID : "1";
        activeStadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID(stadiumID);
        
        SpecialtyPacks specialtyPacks = AppManager.Instance.Configuration.SpecialtyPacks;
        stadiumPack = specialtyPacks.GetByID("FOOTBALL_STADIUM");

        if(stadiumPack == null)
        {
            Debug.Log("stadiumPack is null.");
        }
        Refresh();
    }

    void Refresh()
    {
        
        // No data or level 0 means the stadium is not owned yet, so the buy view is initialized
        // with the pack and the stadium ID.
        if (stadiumData == null || stadiumData.StadiumLevel == 0)
        {
            ScreenUtil.SafeSetActive(OwnedStadiumState, false);
            ScreenUtil.SafeSetActive(BuyStadiumState, true);
            BuyStadiumState.GetComponent<BuyStadiumState>().Init(stadiumPack, activeStadium.ID);

        }
        else {
            ScreenUtil.SafeSetActive(BuyStadiumState, false);
            ScreenUtil.SafeSetActive(OwnedStadiumState, true);
            OwnedStadiumState.GetComponent<OwnedStadiumState>().Init(stadiumData, activeStadium);
        }
    }

    void InfoPressed()
    {
        ShellManager.Instance.ShowMoneyTreeStadiumInfoDialog(activeStadium);
    }

    void BuyStadiumPressed()
    {
         AppManager.Instance.GameSoundManager.PlayUIClick();
        // When the pack lookup failed, the press only plays the click sound.
        if (stadiumPack != null)
        {
            IAPManager.StartTransaction(stadiumPack.AppleIAPProductID);
        }
    }

	void StadiumBought(){
		// Reloads stadium "1" rather than the saved ID, then redraws; Refresh picks the owned view
		// only once the saved level is above 0.
		activeStadium = AppManager.Instance.Configuration.MoneyTree.MoneyTreeStadiums.GetMoneyTreeStadiumByID ("1");
        Refresh();
	}
}
