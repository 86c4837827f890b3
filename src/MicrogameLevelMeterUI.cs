/*
 * Shows a microgame's level (1 to 3) and a fill bar for progress toward the next level. SetUp
 * draws the meter at once from the unlock count minus one, and Animate fills from whatever is
 * currently shown to the picture for the current count. When the level digit changes, Animate
 * plays a level-up animation, starts a background transition and raises OnLevelUp. Calling SetUp
 * first therefore makes Animate show exactly one unlock. Enable and SetUp stop any running
 * animation.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class MicrogameLevelMeterUI : MonoBehaviour
{
    public delegate void VoidDelegate();
    public event VoidDelegate OnLevelUp;

    public Image fillImage;
    public TextMeshProUGUI levelNumber;
    public GameObject levelMeterRoot;
    public Transform particleRootObj;
    public Animator anim;
    public Animator sunburstAnim;
    public float fillRate = 1f;
    public float unfillRate = 1f;
    public AudioSource fillAudio;


    private ParticleSystem[] particles;


    void Start()
    {
        // Particle systems are cached including inactive ones, because the root is deactivated
        // right after and DoAnimate stops them later.
        particles = particleRootObj.GetComponentsInChildren<ParticleSystem>(true);
        particleRootObj.gameObject.SetActive(false);
    }


    // Enable and disable the whole meter
    public void Enable(bool state)
    {
        levelMeterRoot.SetActive(state);
        particleRootObj.gameObject.SetActive(false);
        StopAllCoroutines();
    }


    // Set up the meter (Without animating)
    public void SetUp(Microgame game)
    {
        StopAllCoroutines();
        // Uses the count before the latest unlock, so the meter shows the earlier state that
        // DoAnimate animates from.
        int realNumOfTimesUnlocked = game.NumberOfTimesUnlocked - 1;

        if (realNumOfTimesUnlocked >= game.Level3Threshold)
        {
            levelNumber.text = "3";
            fillImage.fillAmount = 1f;
        }
        else if (realNumOfTimesUnlocked > game.Level2Threshold)
        {
            // Example with Level2Threshold 5 and Level3Threshold 10: an unlock count of 7 gives 6
            // here, so level 2 with fill (6 - 5) / (10 - 5) = 0.2.
            levelNumber.text = "2";
            fillImage.fillAmount = (realNumOfTimesUnlocked - (float)game.Level2Threshold) / (game.Level3Threshold - (float)game.Level2Threshold);
        }
        else if (realNumOfTimesUnlocked == game.Level2Threshold)
        {
            // Exactly at the level 2 threshold, the bar is shown empty at level 2.
            levelNumber.text = "2";
            fillImage.fillAmount = 0;
        }
        else
        {
            levelNumber.text = "1";
            // Level 1 counts from 1, so with Level2Threshold 5 a value of 3 gives (3 - 1) / 4 =
            // 0.5.
            fillImage.fillAmount = (realNumOfTimesUnlocked - 1) / ((float)game.Level2Threshold - 1);
        }

        anim.SetBool("Enlarge", false);
        particleRootObj.gameObject.SetActive(false);
    }


    // Set up the meter with animations based on the given microgame
    public void Animate(Microgame game)
    {
        StartCoroutine(DoAnimate(game));
    }


    private IEnumerator DoAnimate(Microgame game)
    {
        // Uses the current count, one higher than the value SetUp used.
        int realNumOfTimesUnlocked = game.NumberOfTimesUnlocked;
        string targetText = levelNumber.text;
        float targetFill;
        if (realNumOfTimesUnlocked >= game.Level3Threshold)
        {
            targetText = "3";
            targetFill = 1f;
        }
        else if (realNumOfTimesUnlocked > game.Level2Threshold)
        {
            targetText = "2";
            targetFill = (realNumOfTimesUnlocked - (float)game.Level2Threshold) / (game.Level3Threshold - (float)game.Level2Threshold);
        }
        else if (realNumOfTimesUnlocked == game.Level2Threshold)
        {
            // Reaching the level 2 threshold fills the level 1 bar completely and then switches
            // the digit. With Level2Threshold 5 and 5 unlocks, SetUp shows level 1 at 0.75; this
            // fills to 1 with text "2", which triggers the level-up below.
            targetText = "2";
            targetFill = 1f;
        }
        else
        {
            targetText = "1";
            targetFill = (realNumOfTimesUnlocked - 1) / ((float)game.Level2Threshold - 1);
        }

        // The rate makes the fill take fillRate seconds whatever the distance; if the target is
        // not above the current fill, the loop below is skipped.
        float rate = (targetFill - fillImage.fillAmount) / fillRate;

        if (game.NumberOfTimesUnlocked > 1)
        {
            // Enlarge the meter
            anim.SetBool("Enlarge", true);
            yield return Yielders.Get(0.3f);
        }

        fillAudio.Play();
        particleRootObj.gameObject.SetActive(true);
        while (fillImage.fillAmount < targetFill)
        {
            fillImage.fillAmount += rate * Time.deltaTime;
            // The particle root turns with the fill, reaching -180 degrees at a full bar.
            particleRootObj.localRotation = Quaternion.Euler(0f, 0f, fillImage.fillAmount * -180);
            yield return null;
        }
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
        }
        yield return Yielders.Get(0.5f);
        // A level-up is detected by comparing the shown digit with the target before the digit is
        // updated.
        if (!levelNumber.text.Equals(targetText))
        {
            if (BackgroundTransitioner.Instance != null)
                BackgroundTransitioner.Instance.TransitionTo(BackgroundTransitioner.BackgroundType.LevelUp, 1f, 1f);
            anim.SetTrigger("DoLevelUp");
            sunburstAnim.SetBool("IsVisible", false);
            if (OnLevelUp != null)
                OnLevelUp();
        }

        anim.SetBool("Enlarge", false);
        levelNumber.text = targetText;
        particleRootObj.gameObject.SetActive(false);
    }
}
