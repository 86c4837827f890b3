/*
 * Drives a tire's Spine animations. The inflate animation is frozen and scrubbed to amounts from 0
 * to 1 given by the pump scripts, and the full, pop and deflate animations replace it or run
 * beside it. On a microgame failure, unless the tire has already popped, it swaps in deflate
 * attachments, scrubs smoothly back to zero and plays the deflate animation on its own track.
 */
using Spine.Unity;
using UnityEngine;

public class TireInflator : MonoBehaviour
{
    [SpineAnimation]
    public string tireAnim;
    [SpineAnimation]
    public string tireFullAnim;
    [SpineAnimation]
    public string tirePopAnim;
    public int tireAnimTrack = 0;

    [SpineAnimation]
    public string tireDeflateAnim;
    public int tireDeflateTrack = 1;

    public SpineSlotAttachmentPair[] activateAttachmentsOnDeflate;

    /// <summary>
    /// When set, reaching full in Inflate does not switch to the full animation; AutoPump calls
    /// TireFull itself after the final tap.
    /// </summary>
    public bool isAutoPump;

    SkeletonAnimation skeletonAnim;
    Spine.TrackEntry entry;
    float endTime;
    MicrogamePlayer mp;
    bool isPopped;

	// Use this for initialization
	void Start () {

        skeletonAnim = GetComponent<SkeletonAnimation>();

        if (skeletonAnim)
        {
            entry = skeletonAnim.state.SetAnimation(tireAnimTrack, tireAnim, false);
            // TimeScale 0 stops the animation from playing by itself, so only TrackTime set by
            // this class moves it.
            entry.TimeScale = 0f;
            endTime = entry.AnimationEnd;
        }

        mp = FindObjectOfType<MicrogamePlayer>();
        if (mp != null)
        {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
	}

    private void OnDisable()
    {
        if (mp != null)
        {
            mp.OnMicrogameFail -= HandleOnMicrogameFail;
        }
    }

    public void Inflate(float normalizedAmount)
    {
        // Maps 0 to 1 onto the animation length, so with endTime 2 seconds, 0.5 shows the frame at
        // 1 second. Values above 1 go past the end.
        entry.TrackTime = endTime * normalizedAmount;

        if (normalizedAmount >= 1 && !isAutoPump)
        {
            TireFull();
        }
    }

    public void TireFull()
    {
        skeletonAnim.state.SetAnimation(tireAnimTrack, tireFullAnim, true);
    }

    public void SmoothInflate(float normalizedAmount=1, float inflateTime=1)
    {
        // Stops an earlier smooth inflate so that two coroutines never scrub the same entry.
        StopAllCoroutines();
        StartCoroutine(DoSmoothInflate(normalizedAmount, inflateTime));
    }

    System.Collections.IEnumerator DoSmoothInflate(float normalizedAmount, float inflateTime)
    {
        float targetTime = endTime * normalizedAmount;

        float distance = targetTime - entry.TrackTime;

        // A constant speed makes the move take inflateTime seconds; from 2 to 0 over 1.5 seconds
        // that is about -1.33 per second.
        float pumpSpeed = distance / inflateTime;

        while (entry.TrackTime != targetTime)
        {
            float amount = pumpSpeed * Time.deltaTime;
            yield return null;
            // Snaps to the target when the next step would pass it. This also ends the loop, since
            // the while condition needs TrackTime to equal targetTime exactly.
            if (distance<0 && (entry.TrackTime+amount < targetTime))
            {
                entry.TrackTime = targetTime;
                break;
            }
            else if (distance>0 && (entry.TrackTime+amount > targetTime))
            {
                entry.TrackTime = targetTime;
                break;
            }
            entry.TrackTime += amount;
        }
    }

    void HandleOnMicrogameFail()
    {
        if (isPopped)
        {
            return;
        }

        for (int i = 0, n = activateAttachmentsOnDeflate.Length; i < n; i++)
        {
            skeletonAnim.skeleton.SetAttachment(activateAttachmentsOnDeflate[i].slotName, activateAttachmentsOnDeflate[i].attachmentName);
        }
        SmoothInflate(0f, 1.5f);
        // The deflate animation goes on its own track, so the inflate track, still being scrubbed
        // back to zero, is not replaced.
        skeletonAnim.state.SetAnimation(tireDeflateTrack, tireDeflateAnim, false);
    }

    public void PopTire()
    {
        isPopped = true;
        skeletonAnim.state.SetAnimation(tireAnimTrack, tirePopAnim, false);
    }
}
