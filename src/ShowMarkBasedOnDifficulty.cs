using UnityEngine;

public class ShowMarkBasedOnDifficulty : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {
    public Transform needlePivotTransform;
    public Transform handPivot;

    public Transform blueMarks; // 鐘上的所有標記群(從時間分別為 1~12 stage ；15, 30, 45, 60 分)

    private GameObject[] MarksGroup; // 建立 GameObject 陣列得到上面的所有標記群
    public int activeObjectsOnEasy = 3; // 簡單難度要顯示出的標記個數
    public int activeObjectsOnMedium = 2; // 中等難度要顯示出的標記個數
    public int activeObjectsOnHard = 1; // 困難難度要顯示出的標記個數


    /* 顯示時針(hand)的藍色折線
   * Param:   int markCount - 從1~12stage中， 顯示該整個玩法的總個數
   *          
   * 隨機選一個標記， 從此標記往後顯示總共幾個藍色線
   * 1) hand pivot 需指向亮的標記
   * 2) 每顯示一個藍色線， hand pivot 會減少 12 度
   * ---> 故
   *      RANDOM.INDEX = THIS MARK
   *      HAND PIVOT.Z  = THIS MARK.Z - 90 + 12 * AN INTERGER
   */
    private void showBlueMarks(int markCount)
    {
        for (int i = 0; i < this.MarksGroup.Length; i++)
        {
            this.MarksGroup[i].SetActive(false);
        }

        // Integer Random.Range excludes the upper bound, so the start index leaves room for up to
        // 3 more marks after it. markCount must be 3 or less or the index runs past the array.
        int randomIndex = Random.Range(0, (this.MarksGroup.Length - 3)); // 1) 隨機挑選在時鐘從1 ~ 9 mark上

        for (int i = 0; i < markCount; i++) // 2) 控制要從挑選的標記開始 + i個數量 都顯示出來
        {
            MarksGroup[randomIndex + i].SetActive(true);
        }

        float rotateMark = MarksGroup[randomIndex].transform.rotation.eulerAngles.z; // 3) 紀錄該標記的方向(z軸) --> 可省略
        // Each unshown mark turns the hand 12 degrees. For example, with markCount 1 the hand is
        // set to the mark angle minus 90 plus 24.
        handPivot.rotation = Quaternion.Euler(0, 0, rotateMark - 90 + 12 * (3 - markCount)); // 4) 保證要指向標記
    }
    private void initialMarks()
    {
        this.MarksGroup = new GameObject[blueMarks.childCount];
        for (int i = 0; i < blueMarks.childCount; i++)
        {
            GameObject group = blueMarks.GetChild(i).gameObject;
            this.MarksGroup[i] = group;
            group.SetActive(false);
        }
    }

    /* 不同難度提示要擺出的藍色折線個數
    * Param:   Microgame.Difficulty difficulty - 遊戲難度
    */
    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        // The marks are rebuilt on every difficulty change, so this step does not rely on Start
        // having run first.
        initialMarks();
        if (difficulty == Microgame.Difficulty.Medium)
        {
            showBlueMarks(activeObjectsOnMedium);
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            showBlueMarks(activeObjectsOnHard);
        }
        else
        {
            showBlueMarks(activeObjectsOnEasy);
        }
    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
