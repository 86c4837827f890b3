/*
 * Serializable record of whether a passenger exists and of its skin tone index.
 */
using UnityEngine;

[System.Serializable]
public class PassengerData {
	public bool IsPassengerCreated;
    public int SkinToneIndex;
}
