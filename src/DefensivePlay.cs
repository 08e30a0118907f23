/*
 * Pairs a defensive play type with a defensive formation; it holds no logic.
 */
using UnityEngine;

public class DefensivePlay
{
    public EDefensivePlayType defensivePlayType;
    public EDefensiveFormation defensiveFormation;
}
