/*
 * Tracks how many of each draft pick the player owns, as a count per pick ID in DraftPicksCounts.
 * Add raises a count, Pop lowers it, and Ownes reads it, returning 0 for unknown IDs.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable, XmlType("DraftPicksOwned")]
public class DraftPicksOwned : Serializable<DraftPicksOwned> 
{
	public List<DraftPick> Items = new List<DraftPick>();

    [XmlElement("DraftPicksCounts")]
    public SerializableDictionary<string, int> DraftPicksCounts = new SerializableDictionary<string, int>();

    public void Add(DraftPick dp)
    {
        if (DraftPicksCounts.ContainsKey(dp.ID))
        {
            DraftPicksCounts[dp.ID]++;
        }
        else
        {
            DraftPicksCounts[dp.ID] = 1;
        }
    }
    
    /// <summary>
    /// An ID with no key is ignored. Removing the key at 1, rather than storing 0, keeps Ownes
    /// returning 0 either way.
    /// </summary>
    public void Pop(string id)
    {
        if (DraftPicksCounts.ContainsKey(id) && DraftPicksCounts[id] > 1)
        {
            DraftPicksCounts[id]--;
        }
        else if (DraftPicksCounts.ContainsKey(id) && DraftPicksCounts[id] == 1)
        {
            DraftPicksCounts.Remove(id);
        }
    }

    public int Ownes(DraftPick draftPick)
    {
        return Ownes(draftPick.ID);
    }

    public int Ownes(string ID)
    {
        if (DraftPicksCounts.ContainsKey(ID))
        {
            return DraftPicksCounts[ID];
        }

        return 0;
    }

    /// <summary>
    /// Each pick in Items adds one to its ID's count, on top of any deserialized counts. Clearing
    /// Items afterwards stops a later call from counting the same picks twice. Example: a count of
    /// 2 for QBDraftPick plus two QBDraftPick items gives 4.
    /// </summary>
    public override void PostDeserializationAction()
    {
        if (Items.Count > 0)
        {
            foreach (DraftPick dp in Items)
            {
                if (DraftPicksCounts.ContainsKey(dp.ID))
                {
                    DraftPicksCounts[dp.ID]++;
                }
                else
                {
                    DraftPicksCounts[dp.ID] = 1;
                }
            }
        }

        Items.Clear();
    }
}
