using UnityEngine;

/// <summary>
/// This component is added at runtime to a Microgame to trigger changes in the difficulty of the game. DO NOT PUT IN SCENE.
/// </summary>
public class DebugChangeDifficulty : MonoBehaviour
{

}
