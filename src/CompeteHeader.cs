/*
 * Passes each compete tab press to the matching ShellManager handler, one method per tab, and
 * keeps no state of its own; ShellManager decides what each press does.
 */
using UnityEngine;

public class CompeteHeader : ShellHeader
{
    private void PrimePressed()
    {
        ShellManager.Instance.CompetePrimePressed();
    }

    private void LeaguesPressed()
    {
        ShellManager.Instance.CompeteLeaguesPressed();
    }

    private void TournamentsPressed()
    {
        ShellManager.Instance.CompeteTournamentsPressed();
    }

    private void BlitzPressed()
    {
        ShellManager.Instance.CompeteBlitzPressed();
    }

    private void WeeklyPressed()
    {
        ShellManager.Instance.CompeteWeeklyPressed();
    }

    private void AllTimePressed()
    {
        ShellManager.Instance.CompeteAllTimePressed();
    }
}
