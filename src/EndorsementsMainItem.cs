/*
 * Fills one endorsement row in a list. Set looks up the user's saved data for the given
 * endorsement, picks which configured level to show, and writes the title, level, gold, day count,
 * bonus, icon, buttons and next-level hint. It also finds the first specialty pack whose rewards
 * include this endorsement and shows that pack's price. The per-frame Update shows the wait timer
 * while collection is locked, then calls Set again once collection opens, and the buy and collect
 * handlers redraw through Set as well.
 */
using UnityEngine;
using Zenmetor.Localization;
using System;
using Helpers;

public class EndorsementsMainItem : MonoBehaviour
{
    public UILabel TitleLabelProxy;
    public UILabel LevelLabelProxy;
    public UISprite IconSprite;
    public UILabel GoldAmountLabelProxy;
    public UILabel DayCountLabelProxy;
    public UILabel CostLabelProxy;
    public UILabel BonusAmountLabelProxy;
    public GameObject InfoButton;
    public GameObject BuyButton;
    public GameObject CollectButton;
    public GameObject WaitingButton;
    public UILabel WaitTimerLabelProxy;
    public UILabel UnlockNextInfoLabelProxy;
    public GameObject BonusRewardGroup;
    public GameObject UnlockNextInfoGroup;

    bool m_ShowInfo; 

    /// <summary>
    /// Endorsement, the user's saved data for it (null when the user has none) and the matching
    /// specialty pack, all kept from the last Set so Update and the handlers can redraw with the
    /// same inputs.
    /// </summary>
    MoneyTreeEndorsement m_mte;
    UserMoneyTreeEndorsementData m_umted;
    SpecialtyPack m_SpecialtyPack; 

    // managed states. 
    bool collectTimerRunning = false;

    /// <summary>
    /// Icon scale before the first MakePixelPerfect; zero means not yet captured, so every later
    /// Set rescales against the first prefab scale rather than a previous result.
    /// </summary>
    Vector3 originalIconSize = Vector3.zero; 
  
    public void Set( MoneyTreeEndorsement mte, bool showInfo )
    {
        m_ShowInfo = showInfo; 
        m_mte = mte;
        m_umted = AppManager.Instance.UserData.UserMoneyTreeData.GetUserMoneyTreeEndorsementDataByID(mte.ID);

        // Having no user data counts as expired, so an endorsement the user never bought shows the
        // buy state.
        bool isExpired = (m_umted == null || m_umted.IsExpired()); 
        bool canCollect = (m_umted != null && m_umted.CanCollect()); 

        int endorsementLevelIndex = ( m_umted != null ? m_umted.EndorsementLevel : 0 ); 
        // Expired or absent data shows the level after the saved one: no data gives 0 + 1 = 1,
        // saved level 2 expired gives 3, and saved level 2 still running stays 2.
        endorsementLevelIndex += ( isExpired ? 1 : 0 ); 

        MoneyTreeEndorsementLevel activeLevel = mte.GetEndorsementLevel(endorsementLevelIndex); 

        ScreenUtil.SafeSetText( TitleLabelProxy, mte.Name.ToUpper() ); 
        ScreenUtil.SafeSetText( LevelLabelProxy, activeLevel.Level.ToString() ); 
        ScreenUtil.SafeSetText( GoldAmountLabelProxy, activeLevel.GoldPerDay.ToString() ); 
        string daysFormat = Strings.GetString( "{0} DAYS" );
		// While running, m_umted is non-null, and the whole days left until expiry are shown
		// (TimeSpan.Days truncates, so 1 day 23 hours shows 1); otherwise the configured full
		// duration is shown.
		int days = (!isExpired ? (m_umted.EndorsementExpires - AppManager.Instance.CurrentDateTime()).Days : mte.DaysBeforeExpire);
		ScreenUtil.SafeSetText( DayCountLabelProxy, string.Format( daysFormat, days ) ); 
        ScreenUtil.SafeSetText( BonusAmountLabelProxy, activeLevel.GoldOnPurchase.ToString() ); 

        if( IconSprite != null )
        {
            if(originalIconSize == Vector3.zero)
            {
                originalIconSize = IconSprite.transform.localScale;
            }
         
            IconSprite.spriteName = mte.Image;
            IconSprite.MakePixelPerfect();

            // MakePixelPerfect sizes the sprite to its source pixels; dividing by the larger
            // growth ratio shrinks it back into the original box with its aspect kept, e.g.
            // original 100x100 and pixel-perfect 200x100 give ratios 2 and 1, so the result is
            // 100x50.
            if(originalIconSize != Vector3.zero)
            {
                Vector3 pixelPerfectIconSize = IconSprite.transform.localScale;

                float scaleX = 1.0f;
                if(originalIconSize.x > 0)
                    scaleX =  pixelPerfectIconSize.x / originalIconSize.x;
                float scaleY = 1.0f; 
                if(originalIconSize.y > 0)
                    scaleY = pixelPerfectIconSize.y / originalIconSize.y;

                pixelPerfectIconSize = pixelPerfectIconSize / Mathf.Max(scaleX,scaleY);
                IconSprite.transform.localScale = pixelPerfectIconSize;
            }
        }
       
        // Buy, Collect and Waiting exclude one another and appear only when showInfo is set.
        ScreenUtil.SafeSetActive(InfoButton, showInfo); 
        ScreenUtil.SafeSetActive(BuyButton, (isExpired && showInfo)); 
        ScreenUtil.SafeSetActive(CollectButton, (!isExpired && canCollect && showInfo) ); 
        ScreenUtil.SafeSetActive(WaitingButton, (!isExpired && !canCollect && showInfo)); 
        ScreenUtil.SafeSetActive(BonusRewardGroup, isExpired); 

        MoneyTreeEndorsementLevel nextLevel = mte.GetEndorsementLevel(endorsementLevelIndex + 1); 
        string formatString = Strings.GetString( "Unlocks {0} Level {1} upon Completion" ); 
        ScreenUtil.SafeSetText( UnlockNextInfoLabelProxy, string.Format( formatString, mte.Name, nextLevel.Level ) ); 
        // The hint shows only while the endorsement is running and the next index gives a
        // different Level number than the active one.
        ScreenUtil.SafeSetActive( UnlockNextInfoGroup, (!isExpired && activeLevel.Level != nextLevel.Level ) ); 

        // First pack whose items hold a reward with this endorsement's ID; null when no pack
        // matches, which leaves the cost label and the buy handler inactive.
        m_SpecialtyPack =  Array.Find( AppManager.Instance.Configuration.SpecialtyPacks.Items, (SpecialtyPack sp) =>
        {
            return ( Array.Find( sp.Items, ( RewardData reward ) =>
            {
                return ( reward.MoneyTreeEndorsementID == mte.ID );
            })  != null );
        } ); 
        
        if( m_SpecialtyPack != null )
        {
            Zenmetor.IAP.IIAPProduct product = IAPManager.GetProduct( m_SpecialtyPack.AppleIAPProductID ); 
            // Uses the configured Cost text when the store returns no product for the ID.
            string productPrice = product == null ? m_SpecialtyPack.Cost : product.priceAsString; 
            string specialPackFormat = Strings.GetString( "ONLY {0}" ); 
            ScreenUtil.SafeSetText( CostLabelProxy,  string.Format( specialPackFormat, productPrice ) ); 
        }

        // Fills the timer text now rather than on the next frame; Update clears
        // collectTimerRunning before it calls Set, so this nesting cannot recurse more than once.
        Update(); 
    }

    public void Update()
    {
        // While collection is locked, the timer is marked running and shows the time left until
        // CollectGoldAfter.
        if( m_umted != null && !m_umted.CanCollect() )
        {
            collectTimerRunning = true; 
            TimeSpan remainingTime = m_umted.CollectGoldAfter - AppManager.Instance.CurrentDateTime(); 
            ScreenUtil.SafeSetText( WaitTimerLabelProxy, StringUtils.GetTimeRemainingLabel( remainingTime ) ); 
        }
        else if( m_umted != null && m_umted.CanCollect() && collectTimerRunning )
        {
            // Cleared before Set, so the Update call made inside Set does not redraw a second
            // time.
            collectTimerRunning = false; 
            Set( m_mte, m_ShowInfo ); 
        }
    }

    public void BuyPressed()
    {
        if( m_SpecialtyPack != null )
        {
			IAPManager.StartTransaction( m_SpecialtyPack.AppleIAPProductID );
			
			Set( m_mte, m_ShowInfo );
        }
    }

    public void CollectPressed()
    {
        // Redraws only in the completion callback, after the collect action has finished.
        GameActions.MoneyTreeActions.MoneyTreeEndorsementCollect( m_mte.ID, () =>
        {
            Set( m_mte, m_ShowInfo ); 
        } ); 
    }

    public void InfoPressed()
    {
        ShellManager.Instance.ShowMoneyTreeEndorsementInfoDialog( m_mte ); 
    }
}
