/*
 * Shows the current game count and a maximum as two-digit pairs of texts. Increment starts
 * DoIncrement, which initializes if needed, pulses the two count digits, plays a tick and writes
 * the new count from the cached values strings. SetMaxGameCount writes the maximum the same way,
 * without animation, and neither method updates the other's number. Init fills values, caches the
 * digits' AnimatedRectTransforms and calls Restart, and InitIfNeeded runs it only while those are
 * unset.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GameCounterUI : MonoBehaviour {
	public TextMeshProUGUI counterTextMiddle;
	public TextMeshProUGUI counterTextRight;
	public TextMeshProUGUI maxGameCountMiddle;
	public TextMeshProUGUI maxGameCountRight;

	public AnimatedRectTransform animatedRect;

	public AudioSource tickSound;
    
	private AnimatedRectTransform counterTextMiddleAnim;
	private AnimatedRectTransform counterTextRightAnim;
    
	private int gameCount = 0;
	private int maxGameCount = 0;
	
	public float scaleAmount = 2f;
	
	/// <summary>
	/// Strings 0 through 9, filled by Init; every digit text is set by indexing into it.
	/// </summary>
	string[] values = new string[10];

	void Start () {
		InitIfNeeded();
	}
    
	public void Increment() {
		// An Increment while the object is inactive is skipped, since coroutines cannot start
		// there, and the count stays the same.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(DoIncrement());
		}
	}
	
	IEnumerator DoIncrement() {
		InitIfNeeded();
		
		// Scale
		counterTextMiddleAnim.Scale(Vector3.one * scaleAmount, 0.1f, 0f, LeanTweenType.linear);
		counterTextRightAnim.Scale(Vector3.one * scaleAmount, 0.1f, 0f, LeanTweenType.linear);
		
		counterTextMiddleAnim.ScaleRestore(0.1f, 0.1f, LeanTweenType.linear);
		counterTextRightAnim.ScaleRestore(0.1f, 0.1f, LeanTweenType.linear);
		
		tickSound.Play();
		
		gameCount++;
		
		// The count goes up before it is displayed, so the first Increment after Restart shows 0,
		// 1.
		if(gameCount < 10)
		{
			counterTextRight.text = values[gameCount];
			counterTextMiddle.text = values[0];
		}
		else if(gameCount < 100)
		{
			int onesDigit = gameCount % 10;
			int tensDigit = gameCount / 10;
			counterTextRight.text = values[onesDigit];
			counterTextMiddle.text = values[tensDigit];
		}
		else if(gameCount < 1000)
		{
			// Only the last two digits are shown: 123 gives tens 2 and ones 3.
			int onesDigit = gameCount % 10;
			int tensDigit = (gameCount / 10) % 10;
			counterTextRight.text = values[onesDigit];
			counterTextMiddle.text = values[tensDigit];
		}
		
		// All updates happen within the StartCoroutine call; the yield only ends the coroutine a
		// frame later.
		yield return null;
	}
	
	/// <summary>
	/// The value is shown, not checked: a negative count indexes values out of range, and 1000 or
	/// more leaves the old text.
	/// </summary>
	public void SetMaxGameCount(int count)
	{
		InitIfNeeded();
		maxGameCount = count;
		if(maxGameCount < 10)
		{
			maxGameCountRight.text = values[maxGameCount];
			maxGameCountMiddle.text = values[0];
		}
		else if(maxGameCount < 100)
		{
			int onesDigit = maxGameCount % 10;
			int tensDigit = maxGameCount / 10;
			maxGameCountRight.text = values[onesDigit];
			maxGameCountMiddle.text = values[tensDigit];
		}
		else if(maxGameCount < 1000)
		{
			// 250 gives tens 5 and ones 0, so the pair reads 5, 0.
			int onesDigit = maxGameCount % 10;
			int tensDigit = (maxGameCount / 10) % 10;
			maxGameCountRight.text = values[onesDigit];
			maxGameCountMiddle.text = values[tensDigit];
		}
	}
	
	public void Restart()
	{
		gameCount = 0;
		// Restart also clears the maximum and its texts, so a maximum set before it must be set
		// again to reappear.
		maxGameCount = 0;
		counterTextMiddle.text = values[0];
		counterTextRight.text = values[0];
		maxGameCountMiddle.text = values[0];
		maxGameCountRight.text = values[0];
	}
	
	public void Show(bool doShow)
	{
		if(doShow)
			animatedRect.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.3f, 0f, LeanTweenType.linear);
		else
			animatedRect.Move(AnimatedRectTransform.AnimationDirection.Up, 0.3f, 0f, LeanTweenType.linear);
	}
	
	// ----------------------------------------------------------------
	//  private
	// ----------------------------------------------------------------
	
	/// <summary>
	/// Runs Init once: an Increment or SetMaxGameCount may come before Start, and a second Init would
	/// wipe the count and maximum they set.
	/// </summary>
	private void InitIfNeeded()
	{
		if(counterTextMiddleAnim == null || counterTextRightAnim == null) {
			Init();
		}
	}
	
	private void Init()
	{
		for(int i = 0; i < values.Length; i++)
		{
			values[i] = i.ToString();
		}
		
		// These fields are the flag that InitIfNeeded tests, so both count texts need an
		// AnimatedRectTransform for Init to run only once.
		counterTextMiddleAnim = counterTextMiddle.gameObject.GetComponent<AnimatedRectTransform>();
		counterTextRightAnim = counterTextRight.gameObject.GetComponent<AnimatedRectTransform>();
		
		Restart();
	}
}
