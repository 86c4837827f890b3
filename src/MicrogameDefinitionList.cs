using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset that wraps the list of microgame definitions. Count reads the list directly, so the list
/// must be assigned.
/// </summary>
[CreateAssetMenu(fileName = "MicrogameList", menuName = "Custom Data/Microgame List", order = 2)]
public class MicrogameDefinitionList : ScriptableObject
{
    public List<MicrogameDefinition> Microgames;

    public int Count
    {
        get
        {
            return Microgames.Count;
        }
    }

    // Sort alphabetically.
    private void OnEnable()
    {
        // Whenever the asset is enabled, the definitions are sorted by asset name, which puts
        // numbered file names in order.
        if (Microgames != null)
        {
            Microgames.Sort((x, y) => x.name.CompareTo(y.name));
        }
    }
}
