/*
 * Runs a catch-the-ball, dodge-the-bombs microgame. At Start a random list of wave types is built,
 * and Update then starts one StartNewWave coroutine at a time, which waits, sizes the wave and
 * hands it to LaunchWave. LaunchWave places the single reused ball and pooled bombs across the top
 * of the screen and sets isWaveComplete once everything has been launched. Each ball catch zooms
 * the camera out and speeds up later objects; the final catch, a grounded ball or a caught bomb
 * triggers the win or lose condition. EnableComponent gates all of this through startTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombWaves : MonoBehaviour, IMicrogameDisableable
{
	private enum WaveType
	{
		Normal,
		BombOnly,
		MegaBombOnly
	}

	/// <summary>
	/// Its world z is the plane every launched object is placed on, and its local x is where
	/// ZoomInOnCar centres the camera.
	/// </summary>
	public Transform zPosition;

	public Camera referenceCam;

	/// <summary>
	/// The one ball used by every Normal wave; it is repositioned and relaunched, never cloned.
	/// </summary>
	public WaveItem ballTemplate;

	public WaveItem bombTemplate;

	public Transform road;

	public Transform background;

	public TiltToMoveLeftRight tiltBounds;

	public AudioSource carAmbianceAudio;

	public AudioSource ballCatchAudio;

	public AudioSource ballCatchCheerAudio;

	public AudioSource ballHitGroundAudio;

	public AudioSource bombDodgeAudio;

	public AudioSource carExplodeAudio;

	public ManuallyTriggeredCondition winCondition;

	public ManuallyTriggeredCondition loseCondition;

	/// <summary>
	/// Equals the number of Normal waves CreateWaves builds, and each Normal wave holds exactly one
	/// ball, so every ball has to be caught to reach this count.
	/// </summary>
	public int catchesToSucceed = 5;

	public float timeBeforeFirstWave = 2f;

	public float timeBetweenWaves = 2f;

	public int minBombWaves = 3;

	public int maxBombWaves = 5;

	public int maxObjectsPerWave = 5;

	public float objectStartSpeed = 1f;

	public float speedIncreaseOnCatch = 1.5f;

	/// <summary>
	/// Factor applied per catch to camera size, camera height, road width, background scale and
	/// tilt bounds.
	/// </summary>
	public float zoomAmountEachRound = 1.3f;

	/// <summary>
	/// Set to -1 by EnableComponent(false), which Update treats as stopped; any other value lets
	/// waves run.
	/// </summary>
	private float startTime;

	private int currentWave;

	/// <summary>
	/// Cleared while a StartNewWave coroutine runs, so only one wave sequence exists at a time.
	/// </summary>
	private bool isReadyForNewWave = true;

	private bool isWaveComplete;

	private int successfulCatches;

	/// <summary>
	/// Last pool slot handed out; it starts at 0, so the first bomb used is slot 1.
	/// </summary>
	private int bombPoolIndex;

	private bool isGameOver;

	/// <summary>
	/// True when the previous wave was BombOnly or MegaBombOnly; the next wave then plays the dodge
	/// sound.
	/// </summary>
	private bool wasLastWaveBombOnly;

	private List<WaveType> waves;

	private List<WaveItem> bombs;

	private void Start()
	{
		CreateWaves();
		CreateObjectPools();
		ballTemplate.OnCaught += HandleOnBallCaught;
		ballTemplate.OnHitGround += HandleOnBallHitGround;
		// Pre-enlarges the background by the factor raised to catchesToSucceed - 1, so the
		// catchesToSucceed - 1 Zoom calls, each dividing by the factor, end at its starting scale;
		// 1.3 and 5 catches give 1.3^4 ≈ 2.86.
		background.localScale *= Mathf.Pow(zoomAmountEachRound, catchesToSucceed - 1);
	}

	private void Update()
	{
		// The flag is cleared before the coroutine starts, so a later frame can't start a second
		// sequence.
		if (startTime > -1f && isReadyForNewWave)
		{
			isReadyForNewWave = false;
			StartCoroutine(StartNewWave());
		}
	}

	private IEnumerator StartNewWave()
	{
		if (currentWave == 0)
		{
			yield return Yielders.Get(timeBeforeFirstWave);
		}
		else
		{
			yield return Yielders.Get(timeBetweenWaves);
		}
		// Float Random.Range returns a value in [min, max], which the cast truncates: 0 catches
		// gives 2.5–2.99 → 2; 2 catches give 3.5–4.99 → 3 or 4; 4 catches give 4.5–6.99 → 4 to 6,
		// then clamped to maxObjectsPerWave.
		int objectsToLaunch = (int)Random.Range(2.5f + 0.5f * successfulCatches, 2f + successfulCatches + 0.99f);
		if (objectsToLaunch > maxObjectsPerWave)
		{
			objectsToLaunch = maxObjectsPerWave;
		}
		// The first wave always has exactly two objects, overriding the clamp above.
		if (currentWave == 0)
		{
			objectsToLaunch = 2;
		}
		StartCoroutine(LaunchWave(objectsToLaunch, waves[currentWave]));
		// isWaveComplete turns true once LaunchWave has launched everything, not when the objects
		// land, so the next delay starts right after the launch.
		yield return new WaitUntil(() => isWaveComplete);
		currentWave++;
		if (currentWave < waves.Count)
		{
			isReadyForNewWave = true;
		}
		else
		{
			// Nothing sets the flag again after the last wave, so Update starts no more sequences.
			isReadyForNewWave = false;
			Debug.Log("All waves finished.");
		}
	}

	private void CreateWaves()
	{
		waves = new List<WaveType>();
		// Integer Random.Range excludes its max, hence the +1 that makes maxBombWaves reachable.
		int bombWaveCount = Random.Range(minBombWaves, maxBombWaves + 1);
		int totalWaves = catchesToSucceed + bombWaveCount;
		int lastBombWave = 0;
		List<int> bombWaveIndices = new List<int>();
		while (bombWaveIndices.Count < bombWaveCount)
		{
			// Draws from 1 to totalWaves - 2, so the first and last waves are always Normal; the
			// loop needs at least bombWaveCount such slots to finish. Example: 5 catches and 3
			// bomb waves give 8 waves, with bomb slots drawn from 1 to 6.
			int waveIndex = Random.Range(1, totalWaves - 1);
			if (!bombWaveIndices.Contains(waveIndex))
			{
				bombWaveIndices.Add(waveIndex);
				if (waveIndex > lastBombWave)
				{
					lastBombWave = waveIndex;
				}
			}
		}
		for (int i = 0; i < totalWaves; i++)
		{
			if (bombWaveIndices.Contains(i))
			{
				// Only the highest bomb index becomes the mega wave; the other bomb slots stay
				// BombOnly.
				if (i == lastBombWave)
				{
					waves.Add(WaveType.MegaBombOnly);
				}
				else
				{
					waves.Add(WaveType.BombOnly);
				}
			}
			else
			{
				waves.Add(WaveType.Normal);
			}
		}
	}

	private void CreateObjectPools()
	{
		bombs = new List<WaveItem>();
		// The templates are deactivated before cloning, so the 20 clones start inactive until
		// Launch.
		ballTemplate.gameObject.SetActive(false);
		bombTemplate.gameObject.SetActive(false);
		for (int i = 0; i < 20; i++)
		{
			GameObject bombObject = Object.Instantiate(bombTemplate.gameObject, transform);
			WaveItem bomb = bombObject.GetComponent<WaveItem>();
			bombs.Add(bomb);
			// Only the catch event is wired on bombs; a bomb reaching the ground triggers nothing
			// here.
			bomb.OnCaught += HandleOnBombCaught;
		}
	}

	private IEnumerator LaunchWave(int numOfObjects, WaveType waveType)
	{
		isWaveComplete = false;
		// Reads the previous wave's flag before overwriting it, so the dodge sound marks the wave
		// that follows a bomb wave.
		if (wasLastWaveBombOnly)
		{
			bombDodgeAudio.Play();
		}
		if (waveType != WaveType.Normal)
		{
			wasLastWaveBombOnly = true;
		}
		else
		{
			wasLastWaveBombOnly = false;
		}
		int ballIndex = -1;
		int skipIndex = -1;
		if (waveType == WaveType.Normal)
		{
			// With fewer than five objects the ball may take any slot. With five or more it takes
			// 1 to n - 2 (the max is exclusive), so never an edge slot; 5 objects give slot 1, 2
			// or 3.
			if (numOfObjects < 5)
			{
				ballIndex = Random.Range(0, numOfObjects);
			}
			else
			{
				ballIndex = Random.Range(1, numOfObjects - 1);
			}
		}
		else if (numOfObjects >= 3)
		{
			// Bomb waves with three or more objects leave one slot empty as a gap; with two
			// objects, both slots hold bombs.
			skipIndex = Random.Range(0, numOfObjects);
		}
		// Deactivates the ball from the previous wave before it is moved.
		ballTemplate.Stop();
		Vector3[] positions = new Vector3[numOfObjects];
		// Spreads n objects over n + 1 equal gaps across the screen: 4 objects on a 1080-pixel
		// width give x = 216, 432, 648 and 864. Each point sits on the top screen edge at the
		// camera's depth to zPosition, and then its z is pinned to that plane.
		float xSpacing = Screen.width / (numOfObjects + 1f);
		for (int j = 0; j < numOfObjects; j++)
		{
			float x = xSpacing * (j + 1f);
			positions[j] = referenceCam.ScreenToWorldPoint(new Vector3(x, Screen.height, (zPosition.position - referenceCam.transform.position).z));
			positions[j].z = zPosition.position.z;
		}
		if (waveType != WaveType.MegaBombOnly)
		{
			// Up to 0.25: left to right, 0.075 s between slots. From 0.25 to 0.75: all at once,
			// left to right. Above 0.75: right to left, staggered.
			float randPattern = Random.Range(0f, 1f);
			if (randPattern <= 0.75f)
			{
				for (int k = 0; k < numOfObjects; k++)
				{
					if (k == ballIndex)
					{
						ballTemplate.transform.position = positions[k];
						ballTemplate.moveSpeed = objectStartSpeed;
						ballTemplate.Launch();
					}
					else if (k != skipIndex)
					{
						int bombIndex = NextAvailableBombIndex();
						// The pool slot may still hold a falling or exploded bomb; Stop cancels
						// that bomb's coroutine before it is reused.
						bombs[bombIndex].Stop();
						bombs[bombIndex].transform.position = positions[k];
						bombs[bombIndex].moveSpeed = objectStartSpeed;
						bombs[bombIndex].Launch();
					}
					if (randPattern <= 0.25f)
					{
						yield return Yielders.Get(0.075f);
					}
				}
			}
			else if (randPattern <= 1f)
			{
				for (int k = numOfObjects - 1; k > -1; k--)
				{
					if (k == ballIndex)
					{
						ballTemplate.transform.position = positions[k];
						ballTemplate.moveSpeed = objectStartSpeed;
						ballTemplate.Launch();
					}
					else if (k != skipIndex)
					{
						int bombIndex = NextAvailableBombIndex();
						bombs[bombIndex].Stop();
						bombs[bombIndex].transform.position = positions[k];
						bombs[bombIndex].moveSpeed = objectStartSpeed;
						bombs[bombIndex].Launch();
					}
					yield return Yielders.Get(0.075f);
				}
			}
		}
		else
		{
			int positionIndex = 0;
			// Launches three rows of bombs over every slot except skipIndex, so the gap stays in
			// the same column, and waits 0.4 s after each full row. Example: 4 slots with skip 2
			// give 3 bombs a row, 9 in total.
			for (int k = 0; k < numOfObjects * 3; k++)
			{
				if (positionIndex != skipIndex)
				{
					int bombIndex = NextAvailableBombIndex();
					bombs[bombIndex].Stop();
					bombs[bombIndex].transform.position = positions[positionIndex];
					bombs[bombIndex].moveSpeed = objectStartSpeed;
					bombs[bombIndex].Launch();
				}
				positionIndex++;
				if (positionIndex >= positions.Length)
				{
					positionIndex = 0;
					yield return Yielders.Get(0.4f);
				}
			}
		}
		yield return null;
		isWaveComplete = true;
	}

	/// <summary>
	/// Round-robin over the 20-slot pool: 1, 2, …, 19, 0, 1. Each call reuses the slot handed out
	/// 20 calls earlier.
	/// </summary>
	private int NextAvailableBombIndex()
	{
		bombPoolIndex++;
		if (bombPoolIndex >= bombs.Count)
		{
			bombPoolIndex = 0;
		}
		return bombPoolIndex;
	}

	/// <summary>
	/// Tweens camera size and height up by the factor while shrinking road width and background
	/// scale by it; size 5 at 1.3 becomes 6.5. The tilt bounds widen at once rather than over the
	/// tween.
	/// </summary>
	private void Zoom(float time = 1f)
	{
		LeanTween.value(referenceCam.orthographicSize, referenceCam.orthographicSize * zoomAmountEachRound, time).setOnUpdate(delegate(float x)
		{
			ZoomOrth(x);
		});
		LeanTween.moveLocal(referenceCam.gameObject, new Vector3(referenceCam.transform.localPosition.x, referenceCam.transform.localPosition.y * zoomAmountEachRound, referenceCam.transform.localPosition.z), time);
		LeanTween.scaleX(road.gameObject, road.localScale.x / zoomAmountEachRound, time).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(background.gameObject, new Vector3(background.localScale.x / zoomAmountEachRound, background.localScale.y / zoomAmountEachRound, background.localScale.z / zoomAmountEachRound), time).setEase(LeanTweenType.easeOutQuad);
		tiltBounds.xAxisBoundsLeft *= zoomAmountEachRound;
		tiltBounds.xAxisBoundsRight *= zoomAmountEachRound;
	}

	private void ZoomInOnCar(float time = 1f)
	{
		// The winning catch skips its zoom-out, so at most catchesToSucceed - 1 are undone.
		float catches = Mathf.Min(successfulCatches, catchesToSucceed - 1);
		// Divides by the factor raised to that count: two catches at 1.3 divide camera size and
		// height by 1.69 and multiply road and background by 1.69. The camera is also moved to
		// zPosition's local x.
		LeanTween.value(referenceCam.orthographicSize, referenceCam.orthographicSize / Mathf.Pow(zoomAmountEachRound, catches), time).setOnUpdate(delegate(float x)
		{
			ZoomOrth(x);
		});
		LeanTween.moveLocal(referenceCam.gameObject, new Vector3(zPosition.localPosition.x, referenceCam.transform.localPosition.y / Mathf.Pow(zoomAmountEachRound, catches), referenceCam.transform.localPosition.z), time);
		LeanTween.scaleX(road.gameObject, road.localScale.x * Mathf.Pow(zoomAmountEachRound, catches), time).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(background.gameObject, new Vector3(background.localScale.x, background.localScale.y, background.localScale.z) * Mathf.Pow(zoomAmountEachRound, catches), time).setEase(LeanTweenType.easeOutQuad);
	}

	private void ZoomOrth(float value)
	{
		referenceCam.orthographicSize = value;
	}

	/// <summary>
	/// The winning catch fires the win and zooms in, with no Zoom, speed-up or catch sounds.
	/// Earlier catches raise objectStartSpeed for later launches: with the defaults, 1 → 2.5 → 4.
	/// </summary>
	private void HandleOnBallCaught()
	{
		successfulCatches++;
		if (successfulCatches >= catchesToSucceed)
		{
			winCondition.TriggerConditionMet();
			ZoomInOnCar();
			isGameOver = true;
			return;
		}
		Zoom();
		objectStartSpeed += speedIncreaseOnCatch;
		ballCatchAudio.Play();
		ballCatchCheerAudio.PlayDelayed(0.3f);
	}

	private void HandleOnBallHitGround()
	{
		// Fires even after the game has ended; isGameOver only keeps the zoom-in and the sound
		// from repeating.
		loseCondition.TriggerConditionMet();
		if (!isGameOver)
		{
			ZoomInOnCar();
			isGameOver = true;
			ballHitGroundAudio.Play();
		}
	}

	private void HandleOnBombCaught()
	{
		// Stops the engine ambiance and plays the explosion; there is no zoom-in on this path.
		loseCondition.TriggerConditionMet();
		carAmbianceAudio.Stop();
		carExplodeAudio.Play();
		isGameOver = true;
	}

	public void EnableComponent(bool state)
	{
		enabled = state;
		if (state)
		{
			startTime = Time.time;
			carAmbianceAudio.Play();
		}
		else
		{
			// Disabling stops only this component's coroutines, which halts wave launching;
			// objects already in the air keep their own movement coroutines.
			startTime = -1f;
			StopAllCoroutines();
		}
	}
}
