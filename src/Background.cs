/*
 * Shows and hides one background layer by fading the alpha of its sprite renderers and by raising
 * or restoring the sorting order of those sprites and of its particle systems. TurnOn and TurnOff
 * first cancel any running fade, then call SetSortingLayer. On its first use, SetSortingLayer
 * records each renderer's original order and that order plus 10. A fade coroutine moves every
 * sprite by the same per-second step, computed from the first sprite's alpha, so the fadeables
 * fade in lockstep.
 */
using UnityEngine;
using System.Collections;

public class Background : MonoBehaviour
{
	public SpriteRenderer[] fadeables;
	public ParticleSystem[] pSystems;
	private int[] fadeablesSortOrdersOrig;
	private int[] fadeablesSortOrdersTop;
	private int[] pSystemsSortOrdersOrig;
	private int[] pSystemsSortOrdersTop;
	bool isFirstActivation = true;

	/// <summary>
	/// Runs on the first SetSortingLayer call, before any order has been changed. The Orig arrays
	/// therefore hold the orders as authored, and the Top arrays hold those orders plus 10, index
	/// for index with fadeables and pSystems.
	/// </summary>
	void Init ()
	{
		this.fadeablesSortOrdersOrig = new int[this.fadeables.Length];
		this.fadeablesSortOrdersTop = new int[this.fadeables.Length];
		this.pSystemsSortOrdersOrig = new int[this.pSystems.Length];
		this.pSystemsSortOrdersTop = new int[this.pSystems.Length];
		for (int i = 0; i < this.fadeables.Length; i++) {
			this.fadeablesSortOrdersOrig [i] = this.fadeables [i].sortingOrder;
			this.fadeablesSortOrdersTop [i] = this.fadeables [i].sortingOrder + 10;
		}
		for (int j = 0; j < this.pSystems.Length; j++) {
			this.pSystemsSortOrdersOrig [j] = (this.pSystems [j]).GetComponent<Renderer> ().sortingOrder;
			this.pSystemsSortOrdersTop [j] = this.pSystemsSortOrdersOrig [j] + 10;
		}
	}

	public void TurnOn (float time = 1.0f)
	{
		StopAllCoroutines();
		// Deactivating and then reactivating stops any coroutines and restarts the object.
		// StartCoroutine only runs on an object that is active in the hierarchy, hence the check;
		// with an inactive parent, no fade starts.
		gameObject.SetActive(false);
		SetSortingLayer(true);
		if (time <= 0) {
			for (int i = 0; i < fadeables.Length; i++) {
				fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, 1.0f);
			}
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (true);
			if (gameObject.activeInHierarchy) {
				StartCoroutine (FadeIn (time));
			}
		}
	}

	public void TurnOff (float time = 1.0f)
	{
		StopAllCoroutines();
		for (int j = 0; j < pSystems.Length; j++) {
			// Stop(true) also stops child particle systems. TurnOff never deactivates the object,
			// so after fading it stays active at alpha 0.
			pSystems [j].Stop (true);
		}
		SetSortingLayer(false);
		if (time <= 0) {
			for (int i = 0; i < fadeables.Length; i++) {
				fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, 0.0f);
			}
		} else {
			if (gameObject.activeInHierarchy) {
				StartCoroutine (FadeOut (time));
			}
		}
	}

	public void TurnOffImmediate() {
		StopAllCoroutines();
		SetSortingLayer(false);
		for (int i = 0; i < fadeables.Length; i++) {
			fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, 0.0f);
		}
		gameObject.SetActive(false);
	}

	IEnumerator FadeIn (float time)
	{
		// On the first fade-in, every sprite starts from transparent, whatever alpha it was
		// authored with. Later fade-ins continue from the current alpha.
		if (isFirstActivation) {
			for (int i = 0; i < fadeables.Length; i++) {
				fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, 0.0f);
			}
			isFirstActivation = false;
		}
		float distance = 1.0f - fadeables [0].color.a;
		// Example: a first alpha of 0.4 and a time of 2 give a speed of 0.3 per second, so alpha
		// reaches 1 after about 2 seconds.
		float speed = distance / time;
		while (fadeables[0].color.a < 1.0f) {
			for (int i = 0; i < fadeables.Length; i++) {
				fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, fadeables [i].color.a + (speed * Time.deltaTime));
			}
			yield return null;
		}
	}

	IEnumerator FadeOut (float time)
	{
		float distance = fadeables [0].color.a;
		// The loop ends on the first frame where the first sprite's alpha is no longer above 0.
		float speed = distance / time;
		while (fadeables[0].color.a > 0.0f) {
			for (int i = 0; i < fadeables.Length; i++) {
				fadeables [i].color = new Color (fadeables [i].color.r, fadeables [i].color.g, fadeables [i].color.b, fadeables [i].color.a - (speed * Time.deltaTime));
			}
			yield return null;
		}
	}

	void SetSortingLayer(bool moveToTop)
	{
		if ((this.fadeablesSortOrdersTop == null) || (this.pSystemsSortOrdersTop == null) || (this.fadeablesSortOrdersOrig == null) || (this.pSystemsSortOrdersOrig == null)) {
			this.Init ();
		}
		if (moveToTop) {
			for (int i = 0; i < this.fadeables.Length; i++) {
				this.fadeables [i].sortingOrder = this.fadeablesSortOrdersTop [i];
			}
			for (int j = 0; j < this.pSystems.Length; j++) {
				(this.pSystems [j]).GetComponent<Renderer> ().sortingOrder = this.pSystemsSortOrdersTop [j];
			}
		} else {
			for (int k = 0; k < this.fadeables.Length; k++) {
				this.fadeables [k].sortingOrder = this.fadeablesSortOrdersOrig [k];
			}
			for (int l = 0; l < this.pSystems.Length; l++) {
				(this.pSystems [l]).GetComponent<Renderer> ().sortingOrder = this.pSystemsSortOrdersOrig [l];
			}
		}
	}
}
