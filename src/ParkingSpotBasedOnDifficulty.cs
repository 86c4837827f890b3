/*
 * Lays out a parking scene for the chosen difficulty. AdjustForDifficulty hides every spot and
 * every obstacle except carsObstacles[0], then picks one spot at random and shows the obstacles
 * that go with it. When the MicrogamePlayer reports success, the chosen spot's parent is tinted
 * green. The success handler is subscribed in Start and on later enables, and removed on disable.
 */
using UnityEngine;
/// <summary>
/// set one parking position and some car obstacles based on the microgame difficulty
/// </summary>
public class ParkingSpotBasedOnDifficulty : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {
    public GameObject[] parkingSpots;
    public GameObject[] carsObstacles;
    private int parkingNumber;
    private MicrogamePlayer mp;

	// Use this for initialization
	void Start () {
        mp = FindObjectOfType<MicrogamePlayer>();
        // On first activation OnEnable runs before Start, while mp is still null, so the first
        // subscription happens here.
        if (mp) {
            mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;
        }
	}

    void OnEnable() {
        if (mp) {
            mp.OnMicrogameSuccess += HandleOnMicrogameSuccess;
        }
    }

    void OnDisable() {
        if (mp) {
            mp.OnMicrogameSuccess -= HandleOnMicrogameSuccess;
        }
    }

    void HandleOnMicrogameSuccess () {
        if (mp) {
            // parkingNumber holds the spot picked by the last AdjustForDifficulty call, or 0 if
            // none was picked.
            parkingSpots[parkingNumber].transform.parent.transform.GetComponent<SpriteRenderer>().color = Color.green;
        }
	}

    public void AdjustForDifficulty(Microgame.Difficulty difficulty) {
        initObjectsArray();
        if (difficulty == Microgame.Difficulty.Medium) {
            // Integer Random.Range excludes its upper bound, so Medium and Easy pick spot 1, 2 or
            // 3 and never spot 0.
            parkingNumber = Random.Range(1, 4);

            parkingSpots[parkingNumber].SetActive(true);
            // Medium shows the two of obstacles 1 to 3 whose index differs from the spot; for
            // example, spot 2 shows obstacles 1 and 3, along with obstacle 0.
            if (parkingNumber == 1) {
                carsObstacles[2].SetActive(true);
                carsObstacles[3].SetActive(true);
            } else if (parkingNumber == 2) {
                carsObstacles[1].SetActive(true);
                carsObstacles[3].SetActive(true);
            } else if (parkingNumber == 3) {
                carsObstacles[1].SetActive(true);
                carsObstacles[2].SetActive(true);
            }

        } else if (difficulty == Microgame.Difficulty.Hard) { 
            // Hard hides obstacle 0 and picks spot 0, 1 or 2. It then shows the two of obstacles 0
            // to 2 whose index differs from the spot, plus one of 4 to 6 matched to it; for
            // example, spot 1 shows 0, 2 and 5.
            carsObstacles[0].SetActive(false);
            parkingNumber = Random.Range(0, 3);
            parkingSpots[parkingNumber].SetActive(true);
            if (parkingNumber == 0) {
                carsObstacles[1].SetActive(true);
                carsObstacles[2].SetActive(true);
                carsObstacles[4].SetActive(true);
            } else if (parkingNumber == 1) {
                carsObstacles[0].SetActive(true);
                carsObstacles[2].SetActive(true);
                carsObstacles[5].SetActive(true);
            } else if (parkingNumber == 2) {
                carsObstacles[0].SetActive(true);
                carsObstacles[1].SetActive(true);
                carsObstacles[6].SetActive(true);
            }

        } else { // (difficulty == Microgame.Difficulty.Easy) {
            parkingNumber = Random.Range(1, 4);

            parkingSpots[parkingNumber].SetActive(true);
            // Easy shows a single obstacle: obstacle 3 for spot 1, otherwise obstacle 1.
            if (parkingNumber == 1) {
                carsObstacles[3].SetActive(true);
            } else {
                carsObstacles[1].SetActive(true);
            }
        }
    }

    private void initObjectsArray() {
        for (int i = 0; i < parkingSpots.Length; i++ ) {
            parkingSpots[i].SetActive(false);
        }
        // Starts at 1 because obstacle 0 is made visible just below. Every branch together needs
        // at least 4 spots and 7 obstacles.
        for (int i = 1; i < carsObstacles.Length; i++) {
            carsObstacles[i].SetActive(false);
        }
        carsObstacles[0].SetActive(true);
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
