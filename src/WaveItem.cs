/*
 * Falling ball or bomb. Launch moves it along moveDirection at moveSpeed units per second,
 * spinning at a random rate until it is stopped. On a 2D trigger with a ground or catch layer it
 * stops; a ball hides, while a bomb resets its rotation and plays its explode animation and sound.
 * It then raises OnHitGround or OnCaught.
 */
using System.Collections;
using UnityEngine;

public class WaveItem : MonoBehaviour
{
	public enum Type
	{
		Ball,
		Bomb
	}

	public delegate void VoidDelegate();

	public Type type;

	public float moveSpeed = 1f;

	public Vector3 moveDirection = Vector3.down;

	public LayerMask groundLayers;

	public LayerMask catchLayers;

	public Animator anim;

	public AudioSource myAudioSource;

	private Transform myTransform;

	public event VoidDelegate OnCaught;

	public event VoidDelegate OnHitGround;

	public void Launch()
	{
		// Activated first, since a coroutine can't start on an inactive object; stopping old
		// coroutines keeps relaunches from stacking movers.
		gameObject.SetActive(true);
		if (myTransform == null)
		{
			myTransform = GetComponent<Transform>();
		}
		if (myTransform != null)
		{
			StopAllCoroutines();
			StartCoroutine(DoLaunch());
		}
	}

	private IEnumerator DoLaunch()
	{
		// Degrees per second, between -1000 and 1000; negative values spin the other way.
		float rotationRate = Random.Range(-1000f, 1000f);
		while (true)
		{
			myTransform.localPosition += moveDirection.normalized * moveSpeed * Time.deltaTime;
			myTransform.Rotate(Vector3.forward, rotationRate * Time.deltaTime);
			yield return null;
		}
	}

	public void Stop()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Turns the layer number into a one-bit mask, e.g. layer 8 → 256, which is then ANDed with
		// each LayerMask.
		int otherLayerMask = 1 << other.gameObject.layer;
		if ((groundLayers.value & otherLayerMask) > 0)
		{
			StopAllCoroutines();
			if (type == Type.Ball)
			{
				gameObject.SetActive(false);
			}
			else if (type == Type.Bomb)
			{
				myTransform.localRotation = Quaternion.identity;
				anim.SetTrigger("DoExplode");
				myAudioSource.Play();
			}
			if (this.OnHitGround != null)
			{
				this.OnHitGround();
			}
		}
		// Checked independently of the ground test, so a collider in both masks raises both
		// events.
		if ((catchLayers.value & otherLayerMask) > 0)
		{
			StopAllCoroutines();
			if (type == Type.Ball)
			{
				gameObject.SetActive(false);
			}
			else if (type == Type.Bomb)
			{
				myTransform.localRotation = Quaternion.identity;
				anim.SetTrigger("DoExplode");
				myAudioSource.Play();
			}
			if (this.OnCaught != null)
			{
				this.OnCaught();
			}
		}
	}
}
