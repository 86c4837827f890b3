using System.Collections;
using UnityEngine;
using TMPro;

public class CoinsCounterUI : MonoBehaviour {
  public delegate void VoidDelegate();
  public event VoidDelegate OnCountingComplete;
  public TextMeshProUGUI coinCount;
  public AudioSource audioSource;
  public float countingSpeed = 5f;
  public float timeToCount = 1f;
  float currentNumOfCoins = 0f;
  /// <summary>
  /// The text comes from cached strings "0" to "199", so a displayed count must stay below 200.
  /// </summary>
  string[] values = new string[200];

  void Start() {
    for (int i = 0; i < values.Length; i++) {
      values[i] = i.ToString();
    }
    Init();
  }

  public void Init() {
    currentNumOfCoins = 0;
    coinCount.text = values[0];
  }

  public void Increment(int amount) {
    if (gameObject.activeInHierarchy) {
      // Coroutines cannot start on an inactive object, so the increment and its completion event
      // are dropped then.
      StartCoroutine(DoIncrement(amount));
    }
  }

  IEnumerator DoIncrement(int amount) {
    //Number we are supposed to count to
    int countTo = (int)currentNumOfCoins + amount;
    //Current num of coins
    int currentAmount = (int)currentNumOfCoins;
    int lastAmount = currentAmount;
    //If this number is above 0, we will use times speed which makes the numbers jump very quick in high values
    //Else we will use the timeToCount variable which lets us create set timers for counting
    if (countingSpeed > 0) {
      while (currentAmount < countTo) {
        // Speed mode counts countingSpeed coins per second, so 5 per second takes 4 s for 20
        // coins.
        currentNumOfCoins += countingSpeed * Time.deltaTime;
        //Update UI
        currentAmount = (int)currentNumOfCoins;
        coinCount.text = values[currentAmount];
        yield return null;
      }
    }
    //Timed based counting, much slower and allows set amounts of time.
    else {
      //Figure out how many coins we need to increment every second
      float rate = amount / timeToCount;
      while (currentAmount < countTo) {
        currentNumOfCoins += rate * Time.deltaTime;
        //Update UI
        currentAmount = (int)currentNumOfCoins;
        if (currentAmount != lastAmount) {
          coinCount.text = values[currentAmount];
          lastAmount = currentAmount;
          //Clickity sound
          if (audioSource != null) {
            // Restarting the clip makes every changed digit play its own tick.
            audioSource.Stop();
            audioSource.Play();
          }
        }
        yield return null;
      }
    }
    if (OnCountingComplete != null) {
      OnCountingComplete();
    }
  }
}
