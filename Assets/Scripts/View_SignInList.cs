/*
 * Runs the sign-in reward screen: nine face-down cards in a 3x3 grid, of which the player may open
 * as many as the reward count allows. Rewards are split into gained (type 1) and missed lists.
 * Each card the player opens gets the next gained reward. When the opens run out, clicks are
 * masked, the sign-in execute request is sent and a coroutine turns the remaining cards over with
 * random missed rewards before showing the exit button. GameData.isSignIn is true from initView
 * until closeView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class View_SignInList : BaseView
{
    #region Attribute

    public GameObject rewardContainer;

    public GameObject clickMask;

    public GameObject exitButton;

    public GameObject oneDaySign;

    public GameObject twoDaySign;

    public GameObject moreDaySign;

    /// <summary>
    /// 玩家获得的奖励
    /// </summary>
    private List<SignInRewardData> gainedReward;

    /// <summary>
    /// 玩家未获得的奖励
    /// </summary>
    private List<SignInRewardData> missedReward;

    private List<View_SignInCell> signInCells;

    /// <summary>
    /// 已开启奖励的次数
    /// </summary>
    private int currentOpenNumber;

    /// <summary>
    /// 一共可开启的次数
    /// </summary>
    private int maxOpenNumber = 3;

    #endregion

    #region Public Methods

    public override void initView()
    {
        base.initView();

        transform.localPosition = new Vector3(0f, 0f, -1000f);

        GameData.singleTon().isSignIn = true;

        // 将奖励按获得与否区分开
        gainedReward = new List<SignInRewardData>();
        missedReward = new List<SignInRewardData>();

        // 获取最大开启次数
        maxOpenNumber = GameData.singleTon().activitySignInCheckData.rewardCount;
        // The three day signs show by count: 1 shows only the first, 2 the first two, and 3 or
        // more all three.
        if (maxOpenNumber >= 1)
        {
            oneDaySign.SetActive(true);
        }
        if (maxOpenNumber >= 2)
        {
            twoDaySign.SetActive(true);
        }
        if (maxOpenNumber >= 3)
        {
            moreDaySign.SetActive(true);
        }

        // 分为已领奖和未领奖两个Part
        for (int i = 0; i < GameData.singleTon().activitySignInCheckData.signInRewards.Count; i++)
        {
            SignInRewardData tRewardData = GameData.singleTon().activitySignInCheckData.signInRewards[i];
            // Type 1 marks a reward the player gained; every other type is treated as missed.
            if (tRewardData.type == 1)
            {
                gainedReward.Add(tRewardData);
            }
            else
            {
                missedReward.Add(tRewardData);
            }
        }

        // 初始化卡片
        signInCells = new List<View_SignInCell>();
        for (int i = 0; i < 9; i++)
        {
            View_SignInCell tSignInCell = NGUITools.AddChild(rewardContainer, (GameObject)Resources.Load("View_UI/View_SignIn/View_SignInCell")).GetComponent<View_SignInCell>();
            // Lays the cards out in three columns 150 apart; for example, card 5 goes to (300,
            // -150).
            tSignInCell.transform.localPosition = new Vector3((i % 3) * 150, -(i / 3) * 150, 0);
            tSignInCell.index = i;
            tSignInCell.openEvent += openCard;

            signInCells.Add(tSignInCell);
        }
    }

    public override void closeView()
    {
        GameData.singleTon().isSignIn = false;
        base.closeView();
    }

    #endregion

    #region Private Methods

    #region Operation Methods

    private void openCard(int pIndex)
    {
        GameData.singleTon().currentSoundMgr.playSystemSound(SystemSoundType.System_OpenChest);
        signInCells[pIndex].setActive(true);
        // With a reward count of 2, the first two opened cards get gainedReward[0] and
        // gainedReward[1].
        signInCells[pIndex].configSignInCell(gainedReward[currentOpenNumber]);
        currentOpenNumber++;

        // 当所有开启次数用完后开始将没有开的牌打开
        if (currentOpenNumber >= maxOpenNumber)
        {
            // The mask blocks further clicks before the remaining cards are revealed.
            clickMask.SetActive(true);
            ActivitySignInExecuteDataHandler.requestActivitySignInExecuteData();
            StartCoroutine( openLeft());
        }
    }

    private IEnumerator openLeft()
    {
        // Waits 0.7 s before the reveal, then 0.1 s between cards and 0.6 s before the exit button
        // appears.
        yield return new WaitForSeconds(0.7f);

        for (int i = 0; i < signInCells.Count; i++)
        {
            // openCard is removed before open is called, so the reveal does not count as player
            // opens.
            signInCells[i].openEvent -= openCard;
            if (!signInCells[i].showed)
            {
                signInCells[i].setActive(false);
                signInCells[i].configSignInCell(getOneMissed());
                signInCells[i].open();

                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(0.6f);

        exitButton.SetActive(true);

        
    }

    private SignInRewardData getOneMissed()
    {
        // With no missed rewards left, a new default SignInRewardData is returned.
        if (missedReward.Count <= 0)
        {
            return new SignInRewardData();
        }

        // Picks a random position; for example, with 6 missed rewards, a roll of 997 gives 997 % 6
        // = 1, and removing the entry keeps it from being dealt twice.
        int tRandomIndex = Random.Range(0, 1000) % missedReward.Count;

        SignInRewardData tRewardData = missedReward[tRandomIndex];
        missedReward.RemoveAt(tRandomIndex);
        return tRewardData;
    }

    #endregion

    #endregion
}
