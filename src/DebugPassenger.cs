/*
 * Debug panel that puts the scene's Passenger into demo mode while enabled and reloads its face
 * textures when buttons are clicked. Each click starts a coroutine that yields Yielders.Get(0.5f)
 * before calling the Passenger. A polling coroutine keeps looking for the Passenger until one
 * exists, so the panel can start before it does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DebugPassenger : MonoBehaviour
{
	public Button[] updateFaceOnButtonClicks;
	public Button neutralButton;
	public Button happyButton;
	public Button sadButton;

	Passenger passenger;

	// Use this for initialization
	void Start ()
	{
		for (int i=0; i<updateFaceOnButtonClicks.Length; i++)
		{
			updateFaceOnButtonClicks[i].onClick.AddListener(() => Load ());
		}

		if (neutralButton != null)
		{
			neutralButton.onClick.AddListener(() => LoadNeutral());
		}
		if (happyButton != null)
		{
			happyButton.onClick.AddListener(() => LoadHappy());
		}
		if (sadButton != null)
		{
			sadButton.onClick.AddListener(() => LoadSad());
		}

		// OnEnable runs before Start, so if no Passenger existed then, this poll repeats after
		// each Yielders.Get(0.5f) yield until one is found and switched to demo mode.
		StartCoroutine(DoFind());
	}

	void OnEnable()
	{
		if (!passenger)
		{
			passenger = FindObjectOfType<Passenger>();
		}
		if (passenger)
		{
			passenger.DemoMode(true);
		}
	}

	void OnDisable()
	{
		if (passenger)
		{
			passenger.DemoMode(false);
		}
	}

	IEnumerator DoFind()
	{
		while (!passenger)
		{
			passenger = FindObjectOfType<Passenger>();
			if (passenger)
			{
				passenger.DemoMode(true);
			}
			
			yield return Yielders.Get(0.5f);
		}
	}

	void LoadNeutral()
	{
		StartCoroutine(DoLoadNeutral());
	}
	IEnumerator DoLoadNeutral()
	{
		yield return Yielders.Get(0.5f);
		passenger.LoadFaceTexture(Passenger.PassengerFaces.Neutral);
	}

	void LoadHappy()
	{
		StartCoroutine(DoLoadHappy());
	}
	IEnumerator DoLoadHappy()
	{
		yield return Yielders.Get(0.5f);
		passenger.LoadFaceTexture(Passenger.PassengerFaces.Happy);
	}

	void LoadSad()
	{
		StartCoroutine(DoLoadSad());
	}
	IEnumerator DoLoadSad()
	{
		yield return Yielders.Get(0.5f);
		passenger.LoadFaceTexture(Passenger.PassengerFaces.Sad);
	}

	void Load()
	{
		StartCoroutine(DoLoad());
	}
	IEnumerator DoLoad()
	{
		yield return Yielders.Get(0.5f);
		passenger.LoadFaceTextures();
	}
}
