using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-set results: shows the coins of ChallengeManager.OnShowResultsUI and raises
/// OnActiveStateChanged true when shown and false when its close button hides it.
/// </summary>
public class ResultsScreenUI : MonoBehaviour
{
	public delegate void BoolDelegate(bool isActive);
	public event BoolDelegate OnActiveStateChanged;

	public GameObject resultsRoot;
	public GameObject successRoot;
	public GameObject failureRoot;
	public GameObject newTopScoreRoot;
	/// <summary>
	/// One counter per entry of coinAmounts: set bonus, games won, coin doubler, permanent coin
	/// doubler, lives left, mega bonus. A null entry is skipped.
	/// </summary>
	public CoinsCounterUI[] coinCounters = new CoinsCounterUI[0];
	public ResultsScreenCoinDoublerUI coinDoubler;
	public Button closeButton;

	private ChallengeManager challengeManager;
	private bool isCounting;

	void Start()
	{
		// Covers the first enable, when ChallengeManager may not have woken yet in OnEnable.
		Subscribe();
		if (closeButton != null)
		{
			closeButton.onClick.AddListener(() => { Close(); });
		}
		for (int i = 0; i < coinCounters.Length; i++)
		{
			if (coinCounters[i] != null)
			{
				coinCounters[i].OnCountingComplete += HandleOnCountingComplete;
			}
		}
		resultsRoot.SetActive(false);
	}

	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		if (challengeManager != null)
		{
			challengeManager.OnShowResultsUI -= HandleOnShowResultsUI;
			challengeManager = null;
		}
	}

	void Subscribe()
	{
		if (challengeManager == null && ChallengeManager.Instance != null)
		{
			challengeManager = ChallengeManager.Instance;
			challengeManager.OnShowResultsUI += HandleOnShowResultsUI;
		}
	}

	void HandleOnShowResultsUI(bool wasSuccessful, int[] coinAmounts, bool isNewTopScore)
	{
		StopAllCoroutines();
		StartCoroutine(DoShow(wasSuccessful, coinAmounts, isNewTopScore));
	}

	IEnumerator DoShow(bool wasSuccessful, int[] coinAmounts, bool isNewTopScore)
	{
		if (successRoot != null)
		{
			successRoot.SetActive(wasSuccessful);
		}
		if (failureRoot != null)
		{
			failureRoot.SetActive(!wasSuccessful);
		}
		if (newTopScoreRoot != null)
		{
			newTopScoreRoot.SetActive(isNewTopScore);
		}
		resultsRoot.SetActive(true);
		if (OnActiveStateChanged != null)
		{
			OnActiveStateChanged(true);
		}
		if (coinDoubler != null)
		{
			coinDoubler.Init();
		}

		// One frame lets the counters run Start, which fills their cached strings.
		yield return null;
		for (int i = 0; i < coinCounters.Length; i++)
		{
			if (coinCounters[i] != null)
			{
				coinCounters[i].Init();
			}
		}
		// Counts one line after another. An inactive counter raises no completion, so it is skipped.
		for (int i = 0; i < coinCounters.Length && i < coinAmounts.Length; i++)
		{
			if (coinCounters[i] != null && coinCounters[i].gameObject.activeInHierarchy)
			{
				isCounting = true;
				coinCounters[i].Increment(coinAmounts[i]);
				yield return new WaitWhile(() => isCounting);
			}
		}
	}

	void HandleOnCountingComplete()
	{
		isCounting = false;
	}

	public void Close()
	{
		StopAllCoroutines();
		resultsRoot.SetActive(false);
		if (OnActiveStateChanged != null)
		{
			OnActiveStateChanged(false);
		}
	}
}
