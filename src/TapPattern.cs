/*
 * Stores the seconds between honks that HonkMaster plays and checks taps against.
 */
using UnityEngine;
public class TapPattern : MonoBehaviour
{
    public float[] intervals;
}
