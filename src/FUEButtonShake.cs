/*
 * Drives a "DoShake" animator flag on a button. The shake starts when more than one challenge set
 * is complete and no trunk has been opened, and stops when a gacha item is revealed. For a nav
 * button, showing the gacha menu also stops it, and showing the challenge menu re-checks the save
 * data to start it again.
 */
using UnityEngine;

public class FUEButtonShake : MonoBehaviour 
{
    public Animator anim;
    public bool isNavButton = true;
    private GachaUI gacha;
    private QuickNavUI nav;

    private void OnEnable()
    {
        if(GameSave.Instance != null)
        {
            // Once any trunk has been opened, the shake is turned off and no events are
            // subscribed, so it stays off; OnDisable removing handlers that were never added does
            // nothing.
            if( GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened > 0 )
            {
                StopShake();
                return;
            }
            
            if(GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete > 1)
            {
                StartShake();
            }
        }

        if(gacha == null)
        {
            gacha = FindObjectOfType<GachaUI>();
        }

        if(gacha != null)
        {
            gacha.OnItemReveal += StopShake;
        }


        if(isNavButton)
        {
            if(nav == null)
            {
                nav = FindObjectOfType<QuickNavUI>();
            }

            if(nav != null)
            {
                nav.OnShowGachaMenu += StopShake;
                nav.OnShowChallengeMenu += CheckConditions;
            }
        }

    }

	private void OnDisable ()
    {
        if(gacha != null)
        {
            gacha.OnItemReveal -= StopShake;
        }


        if(nav != null)
        {
            nav.OnShowGachaMenu -= StopShake;
            nav.OnShowChallengeMenu -= CheckConditions;
        }
	}

    private void CheckConditions()
    {
        if(GameSave.Instance != null)
        {
            if(GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened < 1 && GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete > 1 )
            {
                StartShake();
            }
        }
    }

    private void StopShake()
    {
        anim.SetBool("DoShake", false);
    }

    private void StartShake()
    {
        anim.SetBool("DoShake", true);
    }
}
