/*
 * Turns a held touch or left mouse button into a vacuum beam. At most once every suckingFrequency
 * seconds, the beam takes one item from suckableLayers within suckRadius of suckPoint and counts
 * it. When the count reaches the number set for the difficulty, it fires the win condition and the
 * UFO animation. The same Update swaps the audio between a looping hum while sucking and a
 * one-shot off sound on release. The touch and mouse branches do the same work.
 */
using UnityEngine;

public class Vacuum : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable
{
    public LayerMask suckableLayers;
    public float suckRadius = 1;
    public float suckingFrequency = 0.5f;
    public ToggleGroupBasedOnDifficulty itemsPerDifficulty;
    public ManuallyTriggeredCondition winCondition;

    public Animator ufoAnim;

    public Transform suckPoint;

    public Animator mySprite;

    public AudioSource myAudioSource;
    public AudioClip vacuumLoop;
    public AudioClip vacuumOff;
    public AudioSource itemSuckedAudio;

    private Vector3 target;
    private Collider2D hitObject;

    /// <summary>
    /// Starts at 0, so the first attempt needs Time.time above suckingFrequency. After that, with
    /// 0.5, an attempt at 2.0 allows the next one only after 2.5.
    /// </summary>
    private float lastSuckTime;

    //in win condition when reached the cow number needs to trigger the µgame's conditionMet
    private int itemsSucked;
    private int itemsToSuck;

    private bool isUsingMouse;

    // Update is called once per frame
    void Update ()
    {
	    if ( Input.touchCount > 0 && Time.time-lastSuckTime > suckingFrequency)
        {
            target = suckPoint.position;
            mySprite.SetBool("Show", true);
            // OverlapCircle returns a single collider, so at most one item is taken per attempt
            // even when several overlap.
            hitObject = Physics2D.OverlapCircle(new Vector2(target.x,target.y), suckRadius, suckableLayers.value);
            if(hitObject != null)
            {
                Animator itemAnimator = hitObject.GetComponent<Animator>();

                // Items with an Animator stay active and get the DoSuckUp trigger; items without
                // one are simply hidden.
                if( itemAnimator != null )
                {
                    itemAnimator.SetTrigger("DoSuckUp");
                }
                else
                {
                    hitObject.gameObject.SetActive(false);
                }

                itemSuckedAudio.Play();

                hitObject = null;

                itemsSucked++;
                // itemsToSuck is 0 until AdjustForDifficulty runs, and in that case the first item
                // taken wins.
                if( itemsSucked >= itemsToSuck )
                {
                    winCondition.TriggerConditionMet();
                    ufoAnim.SetTrigger("DoTakeCow");
                }
            }

            lastSuckTime = Time.time;
            // The hum starts only while items remain, so after the last item the loop is not
            // started again.
            if(myAudioSource.clip != vacuumLoop || !myAudioSource.isPlaying)
            {
                if( itemsSucked < itemsToSuck )
                {
                    myAudioSource.clip = vacuumLoop;
                    myAudioSource.loop = true;
                    myAudioSource.Play();
                }
            }
        }
        //add mouseinput
        else if( Input.touchCount == 0 && Input.GetMouseButton(0)  && Time.time-lastSuckTime > suckingFrequency )
        {
            // Set while the button is held, so the release branch below waits for the button to come up.
            isUsingMouse = true;

            target = suckPoint.position;
            mySprite.SetBool("Show", true);
            hitObject = Physics2D.OverlapCircle(new Vector2(target.x,target.y), suckRadius, suckableLayers.value);
            if(hitObject != null)
            {
                Animator itemAnimator = hitObject.GetComponent<Animator>();

                if( itemAnimator != null )
                {
                    itemAnimator.SetTrigger("DoSuckUp");
                }
                else
                {
                    hitObject.gameObject.SetActive(false);
                }

                itemSuckedAudio.Play();

                hitObject = null;

                itemsSucked++;
                if( itemsSucked >= itemsToSuck )
                {
                    winCondition.TriggerConditionMet();
                    ufoAnim.SetTrigger("DoTakeCow");
                }
            }

            lastSuckTime = Time.time;
            if(myAudioSource.clip != vacuumLoop || !myAudioSource.isPlaying)
            {
                if( itemsSucked < itemsToSuck )
                {
                    myAudioSource.clip = vacuumLoop;
                    myAudioSource.loop = true;
                    myAudioSource.Play();
                }
            }
        }
        // On release of the touch or the button, the beam is hidden and the loop is swapped for
        // the one-shot off sound.
        if ( !Input.GetMouseButton(0) )
        {
            isUsingMouse = false;
        }
        if ( Input.touchCount == 0 && !isUsingMouse )
        {
            mySprite.SetBool("Show", false);
            // The vacuumOff test keeps the off sound from restarting every frame after release.
            // The isPlaying test keeps it silent when nothing was running.
            if(myAudioSource.clip != vacuumOff && myAudioSource.isPlaying)
            {
                myAudioSource.Stop();
                myAudioSource.clip = vacuumOff;
                myAudioSource.loop = false;
                myAudioSource.Play();
            }
        }
    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        // Any difficulty other than Easy or Medium uses the Hard count.
        if(difficulty == Microgame.Difficulty.Easy)
        {
            itemsToSuck = itemsPerDifficulty.activeObjectsOnEasy;
        }
        else if(difficulty == Microgame.Difficulty.Medium)
        {
            itemsToSuck = itemsPerDifficulty.activeObjectsOnMedium;
        }
        else
        {
            itemsToSuck = itemsPerDifficulty.activeObjectsOnHard;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
        // The beam is hidden on both enable and disable. Only a disable while the hum plays
        // switches to the off sound.
        mySprite.SetBool("Show", false);
        if(!state && myAudioSource.clip == vacuumLoop && myAudioSource.isPlaying)
        {
            myAudioSource.Stop();
            myAudioSource.clip = vacuumOff;
            myAudioSource.loop = false;
            myAudioSource.Play();
        }
    }

}
