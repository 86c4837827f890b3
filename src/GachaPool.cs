/*
 * Pool asset listing gacha items, each pairing an asset with an Entries count. Whenever the asset
 * is enabled, the list is sorted by asset name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GachaItem
{
    public int Entries;
    public GachaAsset Asset;
}

[CreateAssetMenu(fileName = "Gacha Pool", menuName = "Custom Data/Gacha Pool", order = 3)]
public class GachaPool : ScriptableObject
{
    public List<GachaItem> Items;

    private void OnEnable()
    {
        if (Items != null)
        {
            // Every item must have an Asset assigned, because the sort reads Asset.name on each
            // one.
            Items.Sort((x, y) => x.Asset.name.CompareTo(y.Asset.name));
        }
    }
}
