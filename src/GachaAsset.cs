/*
 * Base asset data shared by gacha entries: the kind of entry, a rarity tier, its sprite and an
 * unlocalized name.
 */
using UnityEngine;

public class GachaAsset : ScriptableObject 
{
    public enum GachaAssetType
    {
        Microgame,
        PassengerAttachment,
        Powerup
    }

    public enum Rarity
    {
        Common,
        Uncommon,
        Rare,
        VeryRare,
        Legendary
    }

    public GachaAssetType Type;
    public Rarity RarityLabel;
    public Sprite GachaSprite;

    public string UnlocalizedName = string.Empty;
}
