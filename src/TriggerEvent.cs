/*
 * Makes the required BoxCollider a trigger at start and re-raises Unity's trigger enter and exit
 * messages as C# events, skipping the call when nothing is subscribed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerEvent : MonoBehaviour
{
    public delegate void VoidDelegate();
    public event VoidDelegate OnTriggerEntered;
    public event VoidDelegate OnTriggerExited;

    private BoxCollider myCollider;

    // Use this for initialization
    private void Start()
    {
        myCollider = GetComponent<BoxCollider>();
        myCollider.isTrigger = true;
    }

    private void OnTriggerEnter()
    {
        if (OnTriggerEntered != null)
            OnTriggerEntered();
    }

    private void OnTriggerExit()
    {
        if (OnTriggerExited != null)
            OnTriggerExited();
    }
}
