/*
 * Declares counters and inspector settings, defaulting to key R, three presses and a 0.3 gap, but
 * defines no methods.
 */
using UnityEngine;

public class DebugReloadScene : MonoBehaviour
{
	int currentSceneIndex;

	private int presses = 0;
	private float timer = 0;
	public int touchBoxPx = 100;
	private bool isFingerUp = true;

	public KeyCode reloadScene = KeyCode.R;
	public int numOfPresses = 3;
	public float timeBetweenPresses = 0.3f;
}
