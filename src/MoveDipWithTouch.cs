/*
 * Lets the player drag this object straight up with one finger, and lets it sink back to its start
 * when no finger is down, never below the start height. A drag counts only if the touch began on
 * something in layerMask; after that, each move adds the finger's vertical change in world space.
 * A random pull sound plays each time the object has travelled audioThreshold since the last
 * sound. Once the condition is met, Update does nothing more.
 */
using UnityEngine;

public class MoveDipWithTouch : MonoBehaviour, IMicrogameDisableable
{
    public float raycastLength = 20f;
    public LayerMask layerMask;

    Vector3 startingPos;
    Vector3 lastTouchPos;
    Vector3 currentVel = Vector3.zero;

    Transform myTransform;
    Rigidbody myRigidbody;

    bool isTouching = false;
    bool isGameOver = false;

    public MicrogameCondition condition;
    public float fallRate = 1f;


    public Animator dustyAnim;
    public AudioSource myAudioSource;
    public float audioThreshold = 0.5f;
    public AudioClip pull1Audio;
    public AudioClip pull2Audio;
    /// <summary>
    /// Overwritten in Start with the starting height.
    /// </summary>
    float lastSoundY = -1f;

	void Start () 
    {
        myTransform = GetComponent<Transform>();
        myRigidbody = GetComponent<Rigidbody>();

        startingPos = myTransform.position;
        lastSoundY = myTransform.position.y;
    }

    void OnEnable() 
    {
        condition.OnConditionMet += HandleOnConditionMet;
    }

    void OnDisable() 
    {
        condition.OnConditionMet -= HandleOnConditionMet;
    }
	
	void Update () 
    {
        if(isGameOver)
        {
            return;
        }

        if(Input.touchCount > 0)
        {
            if(Input.touches[0].phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                RaycastHit hit = new RaycastHit();
                // A hit only unlocks dragging; the object is not moved to the finger.
                if(Physics.Raycast(ray, out hit, raycastLength, layerMask))
                {
                    lastTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                    isTouching = true;
                }
            }
            else if(Input.touches[0].phase == TouchPhase.Moved && isTouching)
            {
                Vector3 currentTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                dustyAnim.SetTrigger("OnTouch");
                // Movement is tracked only while the finger is above the start height, and
                // lastTouchPos is not updated otherwise. When the finger comes back above, the
                // first delta is measured from the last point seen above.
                if(currentTouchPos.y > startingPos.y)
                {
                    float deltaY = currentTouchPos.y - lastTouchPos.y;
                    myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + deltaY, 0);
                    lastTouchPos = currentTouchPos;
                }
            }
            else if(Input.touches[0].phase == TouchPhase.Ended)
            {
                isTouching = false;
            }
        }
        else
        {
            // With no finger down, the object eases back toward the start with a one-second smooth
            // time, its speed capped at fallRate.
            myTransform.position = 
                Vector3.SmoothDamp(myTransform.position, startingPos, ref currentVel, 1f, fallRate, Time.deltaTime);
        }

        // This clamp keeps a downward drag or an overshoot from leaving the object below the
        // start.
        if(myTransform.position.y < startingPos.y)
        {
            myTransform.position = startingPos;
        }

        // For example, with a threshold of 0.5 and the last sound at y 2.0, reaching 2.5 plays a
        // random pull clip and moves the mark to 2.5.
        if (Mathf.Abs(lastSoundY - myTransform.position.y) >= audioThreshold)
        {
            int randPullSound = Random.Range(0, 2);
            if (randPullSound == 0)
            {
                myAudioSource.clip = pull1Audio;
            }
            else
            {
                myAudioSource.clip = pull2Audio;
            }
            myAudioSource.Play();
            
            lastSoundY = myTransform.position.y;
        }
    }

    void HandleOnConditionMet(MicrogameCondition mc) 
    {
        myRigidbody.useGravity = false;
        myRigidbody.velocity = Vector3.zero;
        isGameOver = true;
        myAudioSource.Stop();
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
