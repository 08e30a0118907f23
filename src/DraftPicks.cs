/*
 * Holds the catalog of DraftPick entries read from XML and finds one by ID or by SortIndex with a
 * linear scan, returning null when nothing matches.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("DraftPicks")]
public class DraftPicks : Serializable<DraftPicks>
{
    [XmlElement("DraftPick")]
    public DraftPick[] Items;
    
    public DraftPick FindByID(string strID)
    {
	    foreach(DraftPick dp in Items)
	    {
		    if(dp.ID==strID)
		    {
			    return dp;
		    }
	    }
	
	    return null;
    }
	
    public DraftPick GetBySortIndex(int iSortIndex)
    {
	    foreach(DraftPick dp in Items)
	    {
		    // If several entries share a SortIndex, the earliest in Items wins.
		    if(dp.SortIndex == iSortIndex)
		    {
			    return dp;
		    }
	    }
	
	    return null;
    }
}
