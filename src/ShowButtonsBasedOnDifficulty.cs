/*
 * Lays out a random set of icon buttons and records which one is the answer. Start collects the
 * children of buttonPostions as slots and hides them. AdjustForDifficulty rebuilds three sprite
 * pools from icon1, icon2 and icon3 and picks a target from icon1, publishing it as the
 * instruction sprite and winButtonName. On Medium or Hard it adds the sprites at the same index in
 * icon2 and icon3, fills up with random others, and places the whole list into the first slots in
 * random order. PressButtonCheck compares clicks against winButtonName.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class ShowButtonsBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable
{
    public RectTransform buttonPostions;

    public Sprite[] icon1;
    public Sprite[] icon2;
    public Sprite[] icon3;

    /// <summary>
    /// Each of these slot counts must not exceed the number of children under buttonPostions,
    /// because arrangeButtonsInScreen indexes slots from 0 up to the count.
    /// </summary>
    public int activeObjectsOnEasy = 6;
    public int activeObjectsOnMedium = 9;
    public int activeObjectsOnHard = 12;
    /// <summary>
    /// Overwritten on every AdjustForDifficulty with the name of the chosen target sprite.
    /// </summary>
    public string winButtonName = string.Empty;

    private int totalPositionsNum;
    private GameObject[] buttonsPositionGroup;

    /// <summary>
    /// These are working copies of the icon arrays. Sprites are removed as they are chosen, so the
    /// same pool entry is not picked twice in one round.
    /// </summary>
    private ArrayList icon1Pool;
    private ArrayList icon2Pool;
    private ArrayList icon3Pool;

    /// <summary>
    /// Holds the sprites picked for this round and is drained again as arrangeButtonsInScreen
    /// places them.
    /// </summary>
    private ArrayList showButtonsSprite;
    private MicrogamePlayer mp;

    void Start()
    {
        mp = FindObjectOfType<MicrogamePlayer>();
        this.totalPositionsNum = buttonPostions.childCount;
        initialButtonAndSprites();
    }

    void OnDisable()
    {
        // Clears the round's lists; AdjustForDifficulty builds fresh ones through
        // initSpritesArrayList in any case.
        showButtonsSprite.Clear();
        icon1Pool.Clear();
        icon2Pool.Clear();
        icon3Pool.Clear();
    }

    /* 不同難度要擺出的按鈕個數
     * Param:   Microgame.Difficulty difficulty - 遊戲難度
     */
    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        if (difficulty == Microgame.Difficulty.Medium)
        {
            chooseWinButtonSpriteGroup(difficulty);
            // The count passed on is the slot total minus the sprites chooseWinButtonSpriteGroup
            // already added: 2 on Medium, 3 on Hard and 1 on Easy. This makes the list exactly the
            // size of the slots to fill, for example Medium 9 = 2 + 7.
            RandomChooseButtonShowSprite(activeObjectsOnMedium - 2);
            arrangeButtonsInScreen(activeObjectsOnMedium);
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {

            chooseWinButtonSpriteGroup(difficulty);
            RandomChooseButtonShowSprite(activeObjectsOnHard - 3);
            arrangeButtonsInScreen(activeObjectsOnHard);
        }
        else   // easy
        {
            chooseWinButtonSpriteGroup(difficulty);
            RandomChooseButtonShowSprite(activeObjectsOnEasy - 1);
            arrangeButtonsInScreen(activeObjectsOnEasy);
        }
    }

    private void arrangeButtonsInScreen(int numOfObjects)
    {
        // All slots are hidden first, so slots shown by a larger earlier layout do not stay
        // visible.
        for (int i = 0; i < this.buttonsPositionGroup.Length; i++)
        {
            this.buttonsPositionGroup[i].SetActive(false);
        }

        for (int i = 0; i < numOfObjects; i++)
        {
            // Drawing a random entry and removing it shuffles the list into the slots, and since
            // the list holds exactly numOfObjects sprites, each one is placed once. The tint is
            // reset to white because PressButtonCheck recolours clicked images.
            Sprite sprite = showButtonsSprite[Random.Range(0, showButtonsSprite.Count)] as Sprite;
            this.buttonsPositionGroup[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            this.buttonsPositionGroup[i].transform.GetChild(0).GetComponent<Image>().sprite = sprite;
            this.buttonsPositionGroup[i].SetActive(true);
            this.showButtonsSprite.Remove(sprite);
        }
    }

    /** 選擇玩家要點擊的圖片 **/
    private void chooseWinButtonSpriteGroup(Microgame.Difficulty difficulty)
    {
        // Pools are rebuilt from the inspector arrays every round, so removals from an earlier
        // round do not carry over.
        initSpritesArrayList();
        // Integer Random.Range excludes the upper bound, so with 5 icons the index is 0 to 4. The
        // same index is reused on icon2Pool and icon3Pool, so those arrays need more entries than
        // this index.
        int index = Random.Range(0, icon1Pool.Count);
        Sprite sprite1 = icon1Pool[index] as Sprite;
        // The target becomes the MicrogamePlayer's instruction sprite, and its name is what
        // PressButtonCheck compares against.
        mp.instructionSprite = sprite1;
        this.winButtonName = sprite1.name;

        // Removing the target from its pool keeps the filler step from adding it a second time.
        icon1Pool.Remove(sprite1);
        showButtonsSprite.Add(sprite1);

        if (difficulty == Microgame.Difficulty.Medium)
        {
            Sprite sprite2 = icon2Pool[index] as Sprite;
            showButtonsSprite.Add(sprite2);
            icon2Pool.Remove(sprite2);
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            Sprite sprite2 = icon2Pool[index] as Sprite;
            Sprite sprite3 = icon3Pool[index] as Sprite;
            showButtonsSprite.Add(sprite2);
            showButtonsSprite.Add(sprite3);

            icon2Pool.Remove(sprite2);
            icon3Pool.Remove(sprite3);
        }
        else
        {
            //no need for sprite2 and sprite3
        }
    }

    /// <summary>
    /// Fills the list from the pools in order, taking random sprites from icon1 first and spilling
    /// into icon2 and then icon3 only when the earlier pools run out. For example, with 5 sprites
    /// per array on Hard, each pool holds 4 after the target group. A request of 9 exceeds 4 and 8
    /// but fits 12, so all 4 from icon1, all 4 from icon2 and 1 random sprite from icon3 are taken.
    /// A request larger than all three pools together matches no branch and adds nothing.
    /// </summary>
    private void RandomChooseButtonShowSprite(int numOfObjects)
    {
        // 取得剩餘沒有顯示的圖片數
        int leftIcon1 = icon1Pool.Count;
        int leftIcon2 = icon2Pool.Count;
        int leftIcon3 = icon3Pool.Count;

        // 當要顯示的圖片少於剩餘圖片時
        if (numOfObjects <= leftIcon1)
        {
            for (int i = 0; i < numOfObjects; i++)
            {
                int index = Random.Range(0, icon1Pool.Count);
                Sprite sprite1 = icon1Pool[index] as Sprite;
                icon1Pool.Remove(sprite1);
                showButtonsSprite.Add(sprite1);
            }
        }
        // 當要顯示的圖片多於剩餘圖片，少於剩餘圖片相加時
        else if (numOfObjects <= (leftIcon1 + leftIcon2))
        {
            for (int i = 0; i < leftIcon1; i++)
            {
                int index = Random.Range(0, icon1Pool.Count);
                Sprite sprite1 = icon1Pool[index] as Sprite;
                icon1Pool.Remove(sprite1);
                showButtonsSprite.Add(sprite1);
            }

            for (int i = 0; i < (numOfObjects - leftIcon1); i++)
            {
                int index = Random.Range(0, icon2Pool.Count);
                Sprite sprite2 = icon2Pool[index] as Sprite;
                icon2Pool.Remove(sprite2);
                showButtonsSprite.Add(sprite2);
            }
        }
        // 當要顯示的圖片多於剩餘圖片，少於剩餘圖片相加再加上123加總的剩餘個數時
        else if (numOfObjects <= (leftIcon1 + leftIcon2 + leftIcon3))
        {
            for (int i = 0; i < leftIcon1; i++)
            {
                int index = Random.Range(0, icon1Pool.Count);
                Sprite sprite1 = icon1Pool[index] as Sprite;
                icon1Pool.Remove(sprite1);
                showButtonsSprite.Add(sprite1);
            }

            for (int i = 0; i < leftIcon2; i++)
            {
                int index = Random.Range(0, icon2Pool.Count);
                Sprite sprite2 = icon2Pool[index] as Sprite;
                icon2Pool.Remove(sprite2);
                showButtonsSprite.Add(sprite2);
            }

            for (int i = 0; i < (numOfObjects - leftIcon1 - leftIcon2); i++)
            {
                int index = Random.Range(0, icon3Pool.Count);
                Sprite sprite3 = icon3Pool[index] as Sprite;
                icon3Pool.Remove(sprite3);
                showButtonsSprite.Add(sprite3);
            }
        }
    }

    /// <summary>
    /// Copies the inspector arrays into fresh pools and starts an empty list for the round.
    /// </summary>
    private void initSpritesArrayList()
    {
        icon1Pool = new ArrayList();
        icon2Pool = new ArrayList();
        icon3Pool = new ArrayList();
        icon1Pool.AddRange(icon1);
        icon2Pool.AddRange(icon2);
        icon3Pool.AddRange(icon3);
        showButtonsSprite = new ArrayList();
    }

    private void initialButtonAndSprites()
    {
        // Slots are cached in child order, so slot i is the i-th child of buttonPostions.
        buttonsPositionGroup = new GameObject[this.totalPositionsNum];
        for (int i = 0; i < this.totalPositionsNum; i++)
        {
            GameObject group = buttonPostions.GetChild(i).gameObject;
            this.buttonsPositionGroup[i] = group;
            group.SetActive(false);
        }
    }
}
