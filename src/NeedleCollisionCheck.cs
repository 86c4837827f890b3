/*
 * Decides the round a fixed time after it is enabled. 2D trigger entries and exits keep a list of
 * the colliders currently touching. Once the elapsed time passes mp.beats minus checkTime,
 * winCondition fires if the list is non-empty and loseCondition fires if it is empty.
 * EnableComponent(true) records the start time and arms the check, and isGameOver keeps it from
 * firing twice.
 */
using System.Collections;
using UnityEngine;

public class NeedleCollisionCheck : MonoBehaviour , IMicrogameDisableable
{
    // 判斷游戲是否開始
    private bool isGameStarted;

    // 判斷游戲是否結束
    private bool isGameOver;

    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;
    public float checkTime = 0.5f;

    // 時間閥值
    private float timeThreshold;

    // 遊戲一開始時的時間
    private float initialTime;

    // 存儲碰撞到物體的陣列
    private ArrayList winCheck;

    private MicrogamePlayer mp;

    void Start()
    {
        mp = FindObjectOfType<MicrogamePlayer>();
        winCheck = new ArrayList();
        // For example, beats 4 and checkTime 0.5 put the decision 3.5 seconds after enabling.
        timeThreshold = mp.beats - checkTime;
    }

    void Update()
    {
        // 現在時間 - 開始時間 > 閥值， 【且】游戲已經開始， 並沒有結束
        if (Time.time - initialTime > timeThreshold && isGameStarted && !isGameOver)
        {
            if (winCheck.Count > 0)
            {
                winCondition.ConditionMet();
            }
            else
            {
                loseCondition.ConditionMet();
            }

            isGameOver = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        winCheck.Add(col); // 碰撞到的物體把它加到 winCheck 裡
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        // Remove takes out one matching entry, so a collider that enters and then leaves balances
        // out.
        winCheck.Remove(col); // 碰撞到的物體把它移出 winCheck 裡
    }


    public void EnableComponent(bool state)
    {
        this.enabled = state;

        /*
         * 使能時的時間 = 遊戲一開始的時間
         * 游戲已經開始
         */
        if (state)
        {
            initialTime = Time.time;
            isGameStarted = true;
        }
    }
}
