/*
 * When the object starts, sets the attachments for the slots in activateAttachments, then clears
 * the slots in deactivateAttachments. A slot named in both lists ends empty because clearing runs
 * second.
 */
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SpineDeactivateAttachments : MonoBehaviour
{
    public SpineSlotAttachmentPair[] activateAttachments;
    public SpineSlotAttachmentPair[] deactivateAttachments;
    SkeletonAnimation skeletonAnim;
	// Use this for initialization
	void Start ()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        for (int i = 0, n=activateAttachments.Length; i<n; i++)
        {
            skeletonAnim.skeleton.SetAttachment(activateAttachments[i].slotName, activateAttachments[i].attachmentName);
        }
        for (int i = 0,n= deactivateAttachments.Length; i<n; i++)
        {
            skeletonAnim.skeleton.SetAttachment(deactivateAttachments[i].slotName, null);
        }
	}
}

/// <summary>
/// Pair set in the inspector that names a Spine slot and the attachment to put in it; the
/// components that use it pass both to Skeleton.SetAttachment.
/// </summary>
[System.Serializable]
public class SpineSlotAttachmentPair
{
    [SpineSlot]
    public string slotName;
    [SpineAttachment(true)]
    public string attachmentName;
}
