/*
 * Shows a game count as three digit texts, pulsing them and playing a tick on each Increment.
 * Increment runs the DoIncrement coroutine, which initializes if needed, animates, bumps gameCount
 * and writes each digit from the cached values strings. Restart zeros the count and the texts, and
 * Show slides the panel in or out. Init fills values, looks up each digit's AnimatedRectTransform
 * and resets, and InitIfNeeded runs it only while those lookups are unset.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GameCounterEndlessUI : MonoBehaviour {
    public TextMeshProUGUI counterTextLeft;
    public TextMeshProUGUI counterTextMiddle;
    public TextMeshProUGUI counterTextRight;

    public AnimatedRectTransform animatedRect;

    public AudioSource tickSound;
    
    private AnimatedRectTransform counterTextLeftAnim;
    private AnimatedRectTransform counterTextMiddleAnim;
    private AnimatedRectTransform counterTextRightAnim;
    
    private int gameCount = 0;
    
    public float scaleAmount = 2f;
    
    /// <summary>
    /// Holds the strings for 0 through 9, filled by Init and indexed by each digit.
    /// </summary>
    string[] values = new string[10];

    void Start() {
        InitIfNeeded();
    }
    
    public void Increment() {
        // Coroutines cannot start on an inactive object, so an Increment while hidden is skipped
        // and the count stays the same.
        if(gameObject.activeInHierarchy) {
            StartCoroutine(DoIncrement());
        }
    }

    IEnumerator DoIncrement() {
        InitIfNeeded();

        // Scale
        counterTextLeftAnim.Scale(Vector3.one * scaleAmount, 0.1f, 0f, LeanTweenType.linear);
        counterTextMiddleAnim.Scale(Vector3.one * scaleAmount, 0.1f, 0f, LeanTweenType.linear);
        counterTextRightAnim.Scale(Vector3.one * scaleAmount, 0.1f, 0f, LeanTweenType.linear);
        
        counterTextLeftAnim.ScaleRestore(0.1f, 0.1f, LeanTweenType.linear);
        counterTextMiddleAnim.ScaleRestore(0.1f, 0.1f, LeanTweenType.linear);
        counterTextRightAnim.ScaleRestore(0.1f, 0.1f, LeanTweenType.linear);

        tickSound.Play();

        // The count goes up before it is displayed, so the first Increment after Restart shows 0,
        // 0, 1.
        gameCount++;
        
        if(gameCount < 10)
        {
            counterTextRight.text = values[gameCount];
            counterTextMiddle.text = values[0];
            counterTextLeft.text = values[0];
        }
        else if(gameCount < 100)
        {
            // 47 gives ones 7 and tens 4, shown as 0, 4, 7.
            int onesDigit = gameCount % 10;
            int tensDigit = gameCount / 10;
            counterTextRight.text = values[onesDigit];
            counterTextMiddle.text = values[tensDigit];
            counterTextLeft.text = values[0];
        }
        else if(gameCount < 1000)
        {
            int onesDigit = gameCount % 10;
            // 305 gives ones 5, tens 0 and hundreds 3, shown as 3, 0, 5.
            int tensDigit = (gameCount / 10) % 10;
            int hundredsDigit = gameCount / 100;
            counterTextRight.text = values[onesDigit];
            counterTextMiddle.text = values[tensDigit];
            counterTextLeft.text = values[hundredsDigit];
        }

        // Everything above runs inside the StartCoroutine call, before this single yield ends the
        // coroutine on the next frame.
        yield return null;
    }

    /// <summary>
    /// Reads values, so the texts come out null unless Init has filled it first; Init calls this as
    /// its last step.
    /// </summary>
    public void Restart()
    {
        gameCount = 0;
        counterTextLeft.text = values[0];
        counterTextMiddle.text = values[0];
        counterTextRight.text = values[0];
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
    /// Runs Init once: an Increment may come before Start, and a second Init would wipe its count.
    /// </summary>
    private void InitIfNeeded()
    {
        if(counterTextLeftAnim == null || counterTextMiddleAnim == null || counterTextRightAnim == null) {
            Init();
        }
    }
    
    private void Init()
    {
        for(int i = 0; i < values.Length; i++)
        {
            values[i] = i.ToString();
        }
        
        // These fields are the flag that InitIfNeeded tests, so each digit text needs an
        // AnimatedRectTransform for Init to run only once.
        counterTextLeftAnim = counterTextLeft.gameObject.GetComponent<AnimatedRectTransform>();
        counterTextMiddleAnim = counterTextMiddle.gameObject.GetComponent<AnimatedRectTransform>();
        counterTextRightAnim = counterTextRight.gameObject.GetComponent<AnimatedRectTransform>();
        
        Restart();
    }
}
