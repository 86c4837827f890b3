using UnityEngine;

/// <summary>
/// Loading the asset copies its asset name into ScenePath and forces Type to Microgame, so a file
/// named after its scene stays in sync.
/// </summary>
[CreateAssetMenu(fileName = "0000_SceneName", menuName = "Custom Data/Microgame", order = 1)]
public class MicrogameDefinition : GachaAsset
{
    [Header("Auto-generated from file name:")]
    public string ScenePath = string.Empty;

    public Microgame.Category GameCategory = Microgame.Category.Controls;
    public string Instruction = string.Empty;

    private void OnEnable()
    {
        ScenePath = name;
        Type = GachaAssetType.Microgame;
    }
}
