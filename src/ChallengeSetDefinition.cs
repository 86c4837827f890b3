/*
 * Editor asset holding the microgame definitions, the per-game events, the starting lives and an
 * optional mega game, which the ChallengeSet constructor copies when it builds a set.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "NewChallengeSet", menuName = "Custom Data/Challenge Set", order = 5)]
public class ChallengeSetDefinition : ScriptableObject
{
    public List<MicrogameDefinition> Microgames;
    public List<ChallengeSet.ChallengeEvent> Events;
    public int StartingLives = 3;
    public MicrogameDefinition MegaGame;
}
