/*
 * Holds the BracketTournament elements read from XML and finds one either by its sort index or by
 * its ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BracketTournaments")]
public class BracketTournaments : Serializable<BracketTournaments>
{
	[XmlElement("BracketTournament")]
	public List<BracketTournament> Tournaments { get; set; }

	//-------------------------------------------------------------------------
	public BracketTournament GetBySortIndex(int iSortIndex)
	{
		// Returns the first tournament in list order with that sort index, so any later tournament
		// with the same index is never returned; null is returned when none matches.
		foreach (BracketTournament tournament in Tournaments)
		{
			if(tournament.SortIndex == iSortIndex)
			{
				return tournament;
			}
		}

		return null;
	}

	//-------------------------------------------------------------------------
	public BracketTournament GetByID(string strID)
	{
		// Looks for an exact string match on ID; the first match wins, and null is returned when
		// none is found.
		foreach (BracketTournament tournament in Tournaments)
		{
			if (tournament.ID == strID)
			{
				return tournament;
			}
		}

		return null;
	}
}
