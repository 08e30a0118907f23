/*
 * Fills a fixed list of tier rows from one user event record. Each row gets its array position as
 * the tier index and no collect callback, so collect presses on these rows do nothing.
 */
using UnityEngine;
using Helpers;
using System.Timers;

public class TieredSpendersOverallItem : MonoBehaviour
{
    public TieredSpenderTierItem[] TierItems;
    #region Public
    public void Init(UserTieredSpendingEventData eventUserData)
    {
        if (TierItems != null)
        {
            for (int i = 0; i < TierItems.Length; i++)
            {
				TierItems[i].Init(eventUserData, i, null);
            }
        }
    }
    #endregion
}
