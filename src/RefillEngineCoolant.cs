/*
 * Runs a pour-and-stop microgame: once enabled, a pool grows after a random delay, and the first
 * tap or Fire1 press stops it and decides win or loss by the pool's size. BeginGame grows the pool
 * and, if it reaches overfillScale first, raises the lose condition itself. Update handles the
 * stop, the verdict and the looping glug sounds while pouring. Both share didStopPour, so only one
 * verdict is given. AdjustForDifficulty sets the hole and the pool to the same starting scale.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Spine.Unity.SkeletonAnimation))]
public class RefillEngineCoolant : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable
{
    public float overflowRate = 1f;
    
    public Transform difficultyHole;
    public Transform pool;
    public Vector3 easyScale, normalScale, hardScale;
    public Vector3 overfillScale;
    
    public Vector2 minMaxFillTimes;
    
    public MicrogameCondition winCondition;
    public MicrogameCondition loseCondition;

    public AudioSource myAudioSource;
    public AudioSource lidShutAudio;
    public AudioClip glug1Audio;
    public AudioClip glug2Audio;
    public AudioClip overflowAudio;
    public AudioClip jarStoppedAudio;
    public AudioClip steamAudio;
    
    [Spine.Unity.SpineAnimation]
    public string stopPourAnim;
    
    [Spine.Unity.SpineAnimation]
    public string tooFullAnim;

    [Spine.Unity.SpineAnimation]
    public string steamAnim;

    public SpineSlotAttachmentPair poolAttachment;
    
    Spine.Unity.SkeletonAnimation skeletonAnim;
    
    bool didStopPour = false;

	// Use this for initialization
	void Start ()
    {
        skeletonAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
        // Hides the pool attachment until BeginGame's delay ends.
        skeletonAnim.skeleton.SetAttachment(poolAttachment.slotName, null);
    }

    // Update is called once per frame
	void Update ()
    {
	    if(Input.touchCount > 0 || Input.GetButtonDown("Fire1"))
        {
            if(!didStopPour)
            {
                // Halts BeginGame so the pool stops growing at its current size.
                StopAllCoroutines();
                didStopPour = true;
                skeletonAnim.state.SetAnimation(0, stopPourAnim, false);

                float audioDelay = 0.0f;
                // Only the x scale is compared. For example, with a hole of 0.5 and overfill of
                // 1.0, stopping at 0.5 or less gives the steam loss, stopping above 1.0 gives the
                // overflow loss, and anything in between wins.
                if(pool.localScale.x > overfillScale.x)
                {
                    skeletonAnim.state.SetAnimation(1, tooFullAnim, false);
                    loseCondition.ConditionMet();
                    myAudioSource.clip = overflowAudio;
                }
                else if(pool.localScale.x <= difficultyHole.localScale.x)
                {
                    skeletonAnim.state.SetAnimation(1, steamAnim, false);
                    loseCondition.ConditionMet();
                    myAudioSource.clip = steamAudio;
                    // Delays the steam sound by 0.8 seconds, the same delay as the lid sound.
                    audioDelay = 0.8f;
                }
                else
                {
                    winCondition.ConditionMet();
                    myAudioSource.clip = jarStoppedAudio;
                }
                myAudioSource.PlayDelayed(audioDelay);
                lidShutAudio.PlayDelayed(0.8f);
            }
        }

        // While pouring, a new random glug clip starts whenever the last one has finished.
        if (!didStopPour && !myAudioSource.isPlaying)
        {
            int randGlugClip = Random.Range(0, 2);
            if (randGlugClip == 0)
            {
                myAudioSource.clip = glug1Audio;
            }
            else
            {
                myAudioSource.clip = glug2Audio;
            }
            myAudioSource.Play();
        }
	}
    
    IEnumerator BeginGame()
    {
        // The float form of Random.Range includes both ends of minMaxFillTimes.
        yield return Yielders.Get(Random.Range(minMaxFillTimes.x, minMaxFillTimes.y));
        skeletonAnim.skeleton.SetAttachment(poolAttachment.slotName, poolAttachment.attachmentName);
        while(pool.localScale.x < overfillScale.x)
        {
            float deltaScale = overflowRate * Time.deltaTime;
            pool.localScale += Vector3.one * deltaScale;
            yield return null;
        }
        
        // Reached without a tap: setting didStopPour makes later taps ignored, and the loop below
        // keeps the pool growing with no end condition.
        didStopPour = true;
        skeletonAnim.state.SetAnimation(1, tooFullAnim, false);
        loseCondition.ConditionMet();
        myAudioSource.clip = overflowAudio;
        myAudioSource.Play();
        while(true)
        {
            float deltaScale = overflowRate * Time.deltaTime;
            pool.localScale += Vector3.one * deltaScale;
            yield return null;
        }
    }
    
    public void AdjustForDifficulty(Microgame.Difficulty currentDifficulty)
    {
        // Stays zero for a difficulty outside the three handled.
        Vector3 newScale = new Vector3();
        if(currentDifficulty == Microgame.Difficulty.Easy)
        {
            newScale = easyScale;
        }
        else if(currentDifficulty == Microgame.Difficulty.Medium)
        {
            newScale = normalScale;
        }
        else if(currentDifficulty == Microgame.Difficulty.Hard)
        {
            newScale = hardScale;
        }
        difficultyHole.localScale = newScale;
        // The pool starts equal to the hole, so stopping before it grows counts as too little.
        pool.localScale = newScale;
    }
    
    public void EnableComponent(bool state)
    {
        enabled = state;
        if(state)
        {
            // Only enabling starts the pour; setting enabled to false does not stop a running
            // coroutine.
            StartCoroutine(BeginGame());
        }
    }
}
