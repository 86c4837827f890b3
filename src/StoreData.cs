/*
 * Serializable purchase counts, one per store product, plus the total money spent;
 * NumberOfIAPBought sums the product counters.
 */
using UnityEngine;

[System.Serializable]
public class StoreData {
    /// <summary>
    /// Recomputed on each read from all 22 counters; a new product is counted only once its field
    /// is added to this sum.
    /// </summary>
    public int NumberOfIAPBought {
        get {
            return (HandfullOfCoinsBought + StackOfCoinsBought + PileOfCoinsBought + SackOfCoinsBought + BoxOfCoinsBought +
                ChestOfCoinsBought + ChallengeRefresher1Bought + ChallengeRefresher3Bought + ChallengeRefresher5Bought +
                CoinDoubler2Bought + CoinDoubler5Bought + CoinDoubler9Bought + ExtraLife2Bought + ExtraLife5Bought +
                ExtraLife9Bought + GameTrimmer2Bought + GameTrimmer5Bought + GameTrimmer9Bought + SpeedDown2Bought +
                SpeedDown5Bought + SpeedDown9Bought + PermanentCoinDoublerBought);
        }
    }

    /// <summary>
    /// Kept separately and not part of the purchase count.
    /// </summary>
    public int MoneySpentInGame { get; set; }

    public int HandfullOfCoinsBought;
    public int StackOfCoinsBought;
    public int PileOfCoinsBought;
    public int SackOfCoinsBought;
    public int BoxOfCoinsBought;
    public int ChestOfCoinsBought;
    public int ChallengeRefresher1Bought;
    public int ChallengeRefresher3Bought;
    public int ChallengeRefresher5Bought;
    public int CoinDoubler2Bought;
    public int CoinDoubler5Bought;
    public int CoinDoubler9Bought;
    public int ExtraLife2Bought;
    public int ExtraLife5Bought;
    public int ExtraLife9Bought;
    public int GameTrimmer2Bought;
    public int GameTrimmer5Bought;
    public int GameTrimmer9Bought;
    public int SpeedDown2Bought;
    public int SpeedDown5Bought;
    public int SpeedDown9Bought;
    public int PermanentCoinDoublerBought;
}
