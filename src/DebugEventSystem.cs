/*
 * Deactivates the GameObject that holds this EventSystem whenever more than one EventSystem is
 * found in the scene. An object without an EventSystem returns early and is left alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DebugEventSystem : MonoBehaviour
{
    EventSystem eventSystem;

    // Use this for initialization
    void Start()
    {
        eventSystem = GetComponent<EventSystem>();
        if (eventSystem == null)
        {
            return;
        }

        EventSystem[] eventSystems = FindObjectsOfType<EventSystem>();
        if (eventSystems.Length > 1)
        {
            eventSystem.gameObject.SetActive(false);
        }
    }
}
