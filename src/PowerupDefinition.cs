/*
 * Gacha asset for a powerup, where powerType names which of the five powerup kinds it is.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Powerup", menuName = "Custom Data/Powerup", order = 3)]
public class PowerupDefinition : GachaAsset
{
    public enum PowerupType
    {
        CoinDoubler,
        GameTrimmer,
        ExtraLife,
        SpeedDown,
        ChallengeSetRefresh
    }

    public PowerupType powerType;
}
