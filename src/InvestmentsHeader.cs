/*
 * Header for the investments screen. Init creates a help item at each of the two anchors and hides
 * both, writes localized names into the first two slots of the active and inactive tab label
 * arrays, and hides the CheatMenu child under Panel. The press handlers pass tab choices on to the
 * shell manager.
 */
using UnityEngine;
using Zenmetor.Localization;

public class InvestmentsHeader : ShellHeader
{
    public Transform TradesHeaderTradeLocation;
    public Transform TradesHeaderInfoLocation;
    
    private GameObject helpItemInvestments;
    private GameObject helpItemInfo;
    public UILabel[] tabLabelProxy;
	public UILabel[] inactiveTabLabelProxy;
    
    public override void Init()
    {
        base.Init();

        // setup the help vidoes
        helpItemInvestments = ShellManager.Instance.SetupHelpItem(TradesHeaderTradeLocation);
        helpItemInfo = ShellManager.Instance.SetupHelpItem(TradesHeaderInfoLocation);
        ScreenUtil.SafeSetActive(helpItemInvestments, false);
        ScreenUtil.SafeSetActive(helpItemInfo, false);
		
		int index = 0;
		// Slot 0 holds the stadium tab and slot 1 the investments tab; each slot is written only
		// when the array reaches it and the label is not null.
		if(tabLabelProxy.Length > 0 && tabLabelProxy[index] != null)
		{
			tabLabelProxy[index].text = Strings.GetString( "STADIUM" ); 
		}
		if( inactiveTabLabelProxy.Length > 0 && inactiveTabLabelProxy[index] != null )
		{
			inactiveTabLabelProxy[index].text = Strings.GetString( "STADIUM" ); 
		}
		index++; 
		if(index < tabLabelProxy.Length && tabLabelProxy[index] != null )
		{
			tabLabelProxy[index].text = Strings.GetString( "INVESTMENTS" );
		}
		if(index < inactiveTabLabelProxy.Length && inactiveTabLabelProxy[index] != null )
		{
			inactiveTabLabelProxy[index].text = Strings.GetString( "INVESTMENTS" );
		}
		
		// Transform.Find returns null for a missing child, so this line needs both Panel and
		// Panel/CheatMenu to exist.
		GameObject menu = transform.Find("Panel").Find("CheatMenu").gameObject;
		ScreenUtil.SafeSetActive(menu, false);
    }

    public override void OnEnter()
    {
        base.OnEnter();        
    }

    void StadiumsPressed()
    {
		ShellManager.Instance.StadiumInvestmentPressed();
    }
	
	void EndorsementsPressed()
	{
		ShellManager.Instance.EndorsementInvestmentPressed();
	}

    void TimerCheat1MinPressed()
    {
    }

    void TimerCheat5MinPressed()
    {
    }
}
