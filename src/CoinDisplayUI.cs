using UnityEngine;
using UnityEngine.UI;

public class CoinDisplayUI : MonoBehaviour
{
	public Text myText;
	int coins;
	// Use this for initialization
	void Start ()
	{
		myText.text = GameSave.Instance.Data.PlayerSave.Coins.ToString ( );
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The text is rewritten only when the coin count changes, which avoids building a string
		// every frame.
		if (GameSave.Instance != null && GameSave.Instance.Data.PlayerSave.Coins != coins) {
			myText.text = GameSave.Instance.Data.PlayerSave.Coins.ToString ( );
			coins = GameSave.Instance.Data.PlayerSave.Coins;
		}
	}
}
