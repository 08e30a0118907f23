/*
 * Builds the blitz contest list in a vertical table: a winnings summary row, a section header, an
 * optional how-to-play row, then one entry row per configured blitz. Refresh clears and rebuilds
 * everything, inserting each row at listPosition and advancing it so the rows keep that order.
 * Entry rows call JoinBlitz with their blitz, while the header and how-to rows call InfoAction to
 * open the blitz info.
 */
using UnityEngine;
using System.Collections.Generic;

using Zenmetor.Localization;

public class CompeteBlitzMenu : ShellMenu
{
	[SerializeField] public UIVTable 	table = null;
	
	[SerializeField] public GameObject headerPrefab = null;
	[SerializeField] public GameObject BlitzInfoItemPrefab = null;
	[SerializeField] public GameObject BlitzHowToPlayPrefab = null;
	[SerializeField] public GameObject BlitzGameHeaderItemPrefab = null;
    [SerializeField] public GameObject BlitzEntryItemPrefab = null;

	private int listPosition = 0;
	
    public override void Init()
    {
        base.Init();
		// The table must be initialized before Refresh inserts rows into it.
		table.Init();
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

    public override void Refresh()
    {
		// Clearing first, and resetting listPosition to 0 below, lets Refresh run again and again
		// without duplicating rows.
		table.Clear();
		
        base.Refresh();
		
		listPosition = 0;
		
        // BLITZ INFO ITEM
        AddBlitzInfoItem();
		
		AddHeaderItem(Strings.GetString("AVAILABLE CONTESTS"));
		
		// The how-to row appears only for a user whose hard and soft blitz winnings are both zero.
		if(AppManager.Instance.UserData.MiscUserData.TotalBlitzWinnings == 0 && AppManager.Instance.UserData.MiscUserData.TotalBlitzSoftWinnings == 0)
			AddBlitzInstructionsItem();

		List<Blitz> blitzes = AppManager.Instance.Configuration.BlitzList.Items;
		
		int num = 0;
		
		// A null list leaves num at 0, so no entry rows are added; null items inside the list are
		// skipped.
		if(blitzes != null)
			num = blitzes.Count;
		
		for(int i=0; i<num; i++)
		{
			Blitz blitz = blitzes[i];
			
			if(blitz != null)
				AddBlitzItem(blitz);
		}		
        
	}

	private void AddBlitzInfoItem()
	{
		// Each Add method inserts and advances listPosition only when the instantiate succeeds, so
		// a failed instantiate leaves no gap in the order.
		GameObject newItem = (GameObject)Object.Instantiate(BlitzInfoItemPrefab);
        if(newItem != null)
        {
			table.InsertItem(newItem, listPosition);
			listPosition++;
			
			BlitzInfoItem item = newItem.GetComponent<BlitzInfoItem>();
			if(item != null)
			{
				item.Set();
			}
		}
	}

	private void AddBlitzInstructionsItem()
	{
		GameObject newItem = (GameObject)Object.Instantiate(BlitzHowToPlayPrefab);
        if(newItem != null)
        {
			table.InsertItem(newItem, listPosition);
			listPosition++;
			
			BlitzGameHowToItem item = newItem.GetComponent<BlitzGameHowToItem>();
			if(item != null)
			{
				item.Set(InfoAction);
			}
		}
	}

	private void AddBlitzItem(Blitz blitz)
    {		
		GameObject newItem = (GameObject)Object.Instantiate(BlitzEntryItemPrefab);
        if(newItem != null)
        {
			table.InsertItem(newItem, listPosition);
			listPosition++;
			
            BlitzGameEntryItem item = newItem.GetComponent<BlitzGameEntryItem>();
            item.Set(blitz, JoinBlitz);
			
			SetForwardEventsTarget(newItem, table.gameObject);
		}
    }

	private void AddHeaderItem(string strText)
    {
        GameObject newItem = (GameObject)Object.Instantiate(BlitzGameHeaderItemPrefab);
        if(newItem != null)
        {
			table.InsertItem(newItem, listPosition);
			listPosition++;
			
			BlitzHeaderItem item = newItem.GetComponent<BlitzHeaderItem>();
            item.Set(strText, InfoAction);
			
			SetForwardEventsTarget(newItem, table.gameObject);
        }
    }

    private void JoinBlitz(Blitz blitz)
    {
		// prevent double click
		if (!ShellManager.Instance.ProposeClick(this.gameObject.GetComponent<Collider>()))
			return;
		
        ShellManager.Instance.JoinBlitz(blitz);
    }

    private void InfoAction()
    {
        ShellManager.Instance.ShowBlitzInfo();
    }
}
