/*
 * Menu whose table is rebuilt on every Refresh. Tab index 0 shows a single stadium item, and any
 * other index shows one endorsement item per configured endorsement. OnEnter forces the stadium
 * tab when endorsements are unavailable, refreshes, and then arms the header to be brought in on a
 * later Refresh.
 */
using UnityEngine;
using Zenmetor.Localization;

public class InvestmentsMenu : ShellMenu 
{
    public UIVTable Table;
    public GameObject HeaderPrefab;
    public GameObject StatdiumMainItemPrefab; 
    public GameObject EndorsementMainItemPrefab; 

    /// <summary>
    /// m_shouldBringInHeader is set by OnEnter, and m_broughtInHeader is never reset in this class,
    /// so the header is brought in at most once per instance.
    /// </summary>
    private bool m_shouldBringInHeader = false; 
    private bool m_broughtInHeader = false; 
    
    #region Setup and Config
    public override void Init()
    {
        base.Init();
        Table.Init(); 
        Refresh();
    }


    public override void OnEnter()
    {
        base.OnEnter();
        
        if ( !AppManager.Instance.UserData.UserMoneyTreeData.IsEndorsementAvailable() )
        {
            headerIndex = 0; 
        }
       
        Refresh();
        // Set after Refresh, so the header comes in on the next Refresh call rather than this one.
        m_shouldBringInHeader = true;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void Refresh()
    {
        base.Refresh();

        if( header != null && AppManager.Instance.UserData.UserMoneyTreeData.IsEndorsementAvailable() &&
            !m_broughtInHeader && m_shouldBringInHeader )
        {
            header.OnEnter();
            if( header.Controller != null )
            {
                header.Controller.BringIn(); 
            }
            m_broughtInHeader = true; 
        }


        // Old rows are removed and the scroll position is reset to the top before the table is
        // refilled.
        Table.Clear();
        Table.SetScrollY(0.0f); 

        if( headerIndex == 0 )
        {

            GameObject mainItem = (GameObject)Instantiate( StatdiumMainItemPrefab ); 

			
			if(mainItem != null)
			{
                Table.AddItem(mainItem,"Main"); 
	            StadiumMainItem mainItemComponent = mainItem.GetComponent<StadiumMainItem>();
	            if (mainItemComponent != null)
	            {
	                mainItemComponent.Set ();
	            }
                ShellMenu.SetForwardEventsTarget( mainItem, Table.gameObject ); 
            }
        }
        else
        {
            foreach( MoneyTreeEndorsement mte in AppManager.Instance.Configuration.MoneyTree.MoneyTreeEndorsements.Items )
            {
                // A per-iteration local keeps each lambda bound to its own endorsement.
                MoneyTreeEndorsement curMte = mte; 
                AddItemToTable<EndorsementsMainItem>( EndorsementMainItemPrefab, Table, (EndorsementsMainItem o) => 
                {
                    o.Set( curMte, true );
                } ); 
            }
        }

    }
    #endregion

}
