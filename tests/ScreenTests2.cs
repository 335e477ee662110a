/*
 * Exercises the shop, recharge, settings, skill-detail, skill-upgrade and guide-help screens
 * through their messages, checking labels, gold, signs and pop-ups. Shop tests open the view
 * through openShop and then read cells by child index or wait on their joined names. Recharge
 * counts BuyFinish events from NdCP and matches the call recorded by Host.activity. Skill-upgrade
 * views are built with labels that carry a NumberRoller or UIBlink next to them. Gold checks start
 * from the 10000 that login leaves, and the tests share GameData and PopViewManager as singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ScreenTests2
{
    /// <summary>
    /// Sets three tabs before initView. The shop then starts on tab 1, the item tab. The caller
    /// logs in; this helper does not.
    /// </summary>
    static View_ShopList openShop()
    {
        View_ShopList tShop = Host.view<View_ShopList>();
        tShop.tabView.tabs = Host.objects(3);
        tShop.initView();
        return tShop;
    }

    /// <summary>
    /// Reads the cell at a child index of the shop table, which is the order shown on the page.
    /// </summary>
    static View_ShopCell cell(View_ShopList pShop, int pIndex) { return pShop.shopTable.transform.GetChild(pIndex).GetComponent<View_ShopCell>(); }

    static bool shows(View_ShopList pShop, string pNames)
    {
        // Polls until the cell names joined by commas match, so both the order and the number of
        // cells must agree.
        return Engine.runUntil(() => string.Join(",", pShop.shopTable.transform.Cast<Transform>().Select(t => t.GetComponent<View_ShopCell>().labelName.text)) == pNames);
    }

    /// <summary>
    /// Adds a child named after T that carries a T and a UILabel, and returns the label. The view's
    /// label field thus sits on an object that also has a T, and the child goes away with the view.
    /// </summary>
    static UILabel label<T>(Component pView) where T : Component
    {
        GameObject tGo = new GameObject(typeof(T).Name);
        tGo.transform.parent = pView.transform;
        tGo.AddComponent<T>();
        return tGo.AddComponent<UILabel>();
    }

    static View_SkillUpgrade upgradeView(long pSkillIndex)
    {
        // The value and SP labels get a NumberRoller and the level label a UIBlink before the view
        // is set up for the skill index.
        View_SkillUpgrade tView = Host.view<View_SkillUpgrade>(v => { v.valueLabel = label<NumberRoller>(v); v.currentSP = label<NumberRoller>(v); v.levelLabel = label<UIBlink>(v); });
        tView.initView_SkillUpgrade(pSkillIndex);
        return tView;
    }

    // Tab 1 items four a page, swipes (not under the detail pop-up), tab 0 offers, tab 2 gifts.
    [Fact]
    public void shopPagesItemsAndSwitchesTabs()
    {
        Host.login();
        View_ShopList tShop = openShop();
        // Opening the shop sets isShopping; leaving for charge clears it again.
        Assert.True(GameData.singleTon().isShopping);
        Assert.Equal("10000", tShop.labelGold.text);
        Assert.True(shows(tShop, "Small Potion,Iron Sword,Fireball,Fireball Piece"));
        // Four items fit on a page. The fifth item moves to page 2, so the label reads "1/2".
        Assert.Equal("1/2", tShop.labelPage.text);
        Assert.Equal("100", cell(tShop, 0).labelPrice.text);
        Assert.True(cell(tShop, 0).normalPricePart.activeSelf);
        FingerGestures.swipe(FingerGestures.SwipeDirection.Left);
        Assert.True(shows(tShop, "Swordsman Soul"));
        Assert.Equal("2/2", tShop.labelPage.text);
        FingerGestures.swipe(FingerGestures.SwipeDirection.Right);
        Assert.Equal("1/2", tShop.labelPage.text);

        cell(tShop, 1).SendMessage("check");
        View_ItemDetail tDetail = Host.pop<View_ItemDetail>();
        Assert.Equal("Iron Sword", tDetail.labelName.text);
        Assert.Equal("A plain sword.", tDetail.labelDescription.text);
        // A swipe while the item detail is open does not turn the page; after closing it, the same
        // swipe does.
        FingerGestures.swipe(FingerGestures.SwipeDirection.Left);
        Assert.Equal("1/2", tShop.labelPage.text);
        tDetail.SendMessage("closeView");
        FingerGestures.swipe(FingerGestures.SwipeDirection.Left);
        Assert.Equal("2/2", tShop.labelPage.text);

        Host.chooseTab(tShop.tabView, 0);
        Assert.True(shows(tShop, "Potion Offer,Weekend Gift"));
        Assert.Equal("1/1", tShop.labelPage.text);
        Assert.True(cell(tShop, 0).specialPricePart.activeSelf);
        // An offer shows its original and its special price, 100 and 60.
        Assert.Equal("100 60", cell(tShop, 0).labelOriginalPrice.text + " " + cell(tShop, 0).labelSpecialPrice.text);

        Host.chooseTab(tShop.tabView, 2);
        Assert.True(shows(tShop, "Starter Gift,Hero Gift"));
        // The gift tab flags new gifts, and only the first gift has its new sign. Checking a gift
        // shows its contents as the description.
        Assert.True(tShop.giftNewSign.activeSelf);
        Assert.True(cell(tShop, 0).newSign.activeSelf);
        Assert.False(cell(tShop, 1).newSign.activeSelf);
        cell(tShop, 0).SendMessage("check");
        Assert.Equal("Small Potion X 10", Host.pop<View_ItemDetail>().labelDescription.text);
    }

    // Count pop-up, purchase and gold; a bought gift is fetched again and disabled; charge and VIP.
    [Fact]
    public void shopBuysItemsAndGiftsThenOpensChargeAndVip()
    {
        Host.login();
        Host.view<TopMgr>();
        View_ShopList tShop = openShop();
        Assert.True(shows(tShop, "Small Potion,Iron Sword,Fireball,Fireball Piece"));
        cell(tShop, 0).SendMessage("choose");
        TipShopCountView tCount = Host.pop<TipShopCountView>();
        Assert.Equal("Item_Potion", tCount.spriteIcon.spriteName);
        // Two adds raise the count from 1 to 3, so the cost is 3 × 100 = 300.
        tCount.SendMessage("add");
        tCount.SendMessage("add");
        Assert.Equal("3 300", tCount.labelCount.text + " " + tCount.labelCost.text);
        tCount.SendMessage("sure");
        // 10000 − 300 = 9700, both on the label and in player data, and the count pop-up has
        // closed.
        Assert.True(Engine.runUntil(() => tShop.labelGold.text == "9700"));
        Assert.Equal(9700, GameData.singleTon().playerData.gold);
        Assert.Null(Host.pop<TipShopCountView>());

        Host.chooseTab(tShop.tabView, 2);
        Assert.True(shows(tShop, "Starter Gift,Hero Gift"));
        cell(tShop, 0).SendMessage("choose");
        Host.pop<TipShopCountView>().SendMessage("sure");
        // Buying the gift costs 50 (9700 → 9650), then its button is disabled, its sprite set to
        // off and its new sign cleared.
        Assert.True(Engine.runUntil(() => !cell(tShop, 0).chooseButton.GetComponent<UIButtonMessage>().enabled));
        Assert.Equal("9650", tShop.labelGold.text);
        Assert.Equal("button_1_off", cell(tShop, 0).chooseButton.GetComponent<UIImageButton>().normalSprite);
        Assert.False(cell(tShop, 0).newSign.activeSelf);

        // Charge destroys the shop, clears isShopping and opens the recharge pop-up, which gets
        // recharge data.
        tShop.SendMessage("charge");
        Assert.True(tShop == null);
        Assert.False(GameData.singleTon().isShopping);
        Assert.NotNull(Host.pop<View_Recharge>());
        Assert.True(Engine.runUntil(() => GameData.singleTon().rechargeData != null));
        // A fresh shop is needed here, because the earlier one has been destroyed.
        openShop().SendMessage("vip");
        Assert.NotNull(PopViewManager.uiRoot.transform.Find("View_VIP"));
    }

    // A gift above the player's level is refused before the count pop-up.
    [Fact]
    public void shopRefusesAGiftAboveThePlayersLevel()
    {
        Host.login();
        View_ShopList tShop = openShop();
        Host.chooseTab(tShop.tabView, 2);
        Assert.True(shows(tShop, "Starter Gift,Hero Gift"));
        cell(tShop, 1).SendMessage("choose");
        Assert.Equal(Localization.instance.Get("Shop_LevelNotEnough"), Host.popup);
        Assert.Null(Host.pop<TipShopCountView>());
    }

    // Slots from the recharge list, spare ones hidden; first-charge picture; a slot asks the SDK to pay its price for an order, and only a paid one reaches BuyFinish.
    [Fact]
    public void rechargeShowsItsSlotsAndPaysThroughTheSdk()
    {
        // Login returns the player name, which the order id in the pay call starts with.
        string tName = Host.login();
        // Four slots, each filled through Engine.fill, for a list that holds three entries.
        View_Recharge tView = Host.view<View_Recharge>(v => v.items = Host.objects(4).Select(o => { RechargeItemView tSlot = o.AddComponent<RechargeItemView>(); Engine.fill(tSlot); return tSlot; }).ToArray());
        tView.initView();
        GameData.singleTon().sendRequest(CommandName.RechargeList, null);
        // Waits for the third slot's price. The fourth slot stays hidden because the list has
        // nothing for it.
        Assert.True(Engine.runUntil(() => tView.items[2].PriceLabel.text == "$9.99"));
        RechargeItemView tSlot1 = tView.items[1];
        Assert.Equal("$4.99 300 30 Icon2", string.Join(" ", tSlot1.PriceLabel.text, tSlot1.GainCountLabel.text, tSlot1.HandselLabel.text, tSlot1.IconSprite.spriteName));
        Assert.True(tView.items[2].gameObject.activeSelf);
        Assert.False(tView.items[3].gameObject.activeSelf);
        // The player has not charged before, so the first-charge picture shows and the VIP
        // introduction is hidden.
        Assert.True(tView.firstChargePic.activeSelf);
        Assert.False(tView.vipIntroduction.activeSelf);

        // An array, so the event lambda can change the count.
        int[] tBuys = { 0 };
        NdCP.Instance.BuyFinishEvent += m => tBuys[0]++;
        tView.SendMessage("Recharge", "1");
        Engine.runUntilIdle();
        // Slot 1 asks the SDK to pay 4.99. The order id is the name, "_0_" and digits that vary,
        // so the pattern accepts any digits there.
        Assert.Matches(@"^PayTopUp\(,4\.99,game," + tName + @"_0_\d+,,0,元宝,10\)$", Host.activity.calls.Single());
        // No BuyFinish comes while the SDK is not logged in and the payment is not paid.
        Assert.Equal(0, tBuys[0]);
        // After the SDK login, with the payment marked paid, slot 0 reaches BuyFinish exactly
        // once.
        NdCP.Instance.Login();
        Host.activity.paid = true;
        tView.SendMessage("Recharge", "0");
        Engine.runUntilIdle();
        Assert.Equal(1, tBuys[0]);

        GameData.singleTon().playerData.hasFirstCharged = true;
        // No initView call here; one frame is run before the first-charge state is read.
        View_Recharge tCharged = Host.view<View_Recharge>();
        Engine.runFrame();
        Assert.False(tCharged.firstChargePic.activeSelf);
        Assert.True(tCharged.vipIntroduction.activeSelf);
    }

    // Sound switches, sub-pages, feedback with its confirmation and the CD key.
    [Fact]
    public void settingsSwitchSoundSendFeedbackAndCDKeyAndOpenParts()
    {
        Host.login();
        SoundMgr tSound = Host.view<SoundMgr>();
        // Music is off before the settings open, so the view must start from the sound manager's
        // state.
        tSound.setMusicOn(false);
        View_Settings tView = Host.view<View_Settings>(v => { v.parts = Host.objects(3); foreach (GameObject tPart in v.parts) tPart.SetActive(false); });
        tView.initView();
        Assert.False(tView.musicSign.activeSelf);
        Assert.True(tView.soundSign.activeSelf);
        Assert.Equal(Localization.instance.Get("Settings_Off") + Localization.instance.Get("Settings_On"), tView.labelMusic.text + tView.labelSound.text);
        // Each switch flips its setting: music turns on and sound turns off, with signs and labels
        // following.
        tView.SendMessage("switchMusic");
        tView.SendMessage("switchSound");
        Assert.True(tSound.isMusicOn() && tView.musicSign.activeSelf);
        Assert.False(tSound.isSoundOn() || tView.soundSign.activeSelf);
        Assert.Equal(Localization.instance.Get("Settings_On") + Localization.instance.Get("Settings_Off"), tView.labelMusic.text + tView.labelSound.text);

        // Choosing a part shows it, hides the main part and hides the part shown before.
        tView.SendMessage("choosePart", "2");
        Assert.True(tView.parts[2].activeSelf);
        Assert.False(tView.mainPart.activeSelf);
        tView.SendMessage("choosePart", "1");
        Assert.False(tView.parts[2].activeSelf);
        Assert.True(tView.parts[1].activeSelf);
        tView.inputFeedback.text = "Nice game";
        tView.SendMessage("SendFeedback");
        Assert.True(Engine.runUntil(() => Host.popup == Localization.instance.Get("SendFeedbackMessage")));
        // After sending, the input is cleared and the waiting view hidden.
        Assert.Equal(string.Empty, tView.inputFeedback.text);
        Assert.False(PopViewManager.waitingView.activeSelf);
        // Closing the confirmation pop-up returns the view to its main part and hides the feedback
        // part.
        PopViewManager.errorView.SendMessage("closeView");
        Assert.True(tView.mainPart.activeSelf);
        Assert.False(tView.parts[1].activeSelf);

        tView.inputCDKey.text = "WELCOME2014";
        tView.SendMessage("sendCDKey");
        // The CD key adds 500 to the 10000 from login.
        Assert.True(Engine.runUntil(() => GameData.singleTon().playerData.gold == 10500));
    }

    // Empty feedback and feedback over 512 characters are refused, nothing sent.
    [Fact]
    public void feedbackMustHaveOneTo512Characters()
    {
        // Resets without logging in; both refusals come before any request.
        Host.reset();
        View_Settings tView = Host.view<View_Settings>();
        tView.SendMessage("SendFeedback");
        Assert.Equal(Localization.instance.Get("Feedback_CantBeNull"), Host.popup);
        // 513 characters is one more than the 512 allowed.
        tView.inputFeedback.text = new string('a', 513);
        tView.SendMessage("SendFeedback");
        Assert.Equal(Localization.instance.Get("Feedback_WordLimit"), Host.popup);
        // No waiting view was ever created, since nothing was sent.
        Assert.True(PopViewManager.waitingView == null);
    }

    // Name in quality colour, icon, level, value, SP, scope, description; each button runs and closes.
    [Fact]
    public void skillDetailShowsTheSkillAndItsButtonsRunAndClose()
    {
        Host.login();
        View_SkillDetail tCard = Host.view<View_SkillDetail>();
        // With the two flags as true and false, only the left button shows.
        tCard.initView_SkillDetail(1, 3, "Equip", "Sell", true, false);
        Assert.Equal("Fireball", tCard.labelName.text);
        Assert.Equal(NounMapper.getColorByQuality(3), tCard.labelName.color);
        Assert.Equal("Skill_Fireball", tCard.spriteSkillIcon.spriteName);
        // Level short form, level, value and SP, each read from its own label.
        Assert.Equal("3 3 +14% 35", string.Join(" ", tCard.labelLevelShort.text, tCard.labelLevel.text, tCard.labelValue.text, tCard.labelSP.text));
        Assert.Equal(NounMapper.getEquipmentValueSignByType(1), tCard.spriteTypeSign.spriteName);
        Assert.Equal(NounMapper.getSkillScopeName(1), tCard.spriteScope.spriteName);
        Assert.Equal("Raises attack.", tCard.labelDescription.text);
        Assert.Equal("Equip", tCard.labelLeftFunction.text);
        Assert.True(tCard.functionLeft.activeSelf);
        Assert.False(tCard.functionRight.activeSelf);
        string tRan = string.Empty;
        tCard.leftFunctionEvent += () => tRan += "left";
        tCard.SendMessage("clickLeft");
        // Clicking runs the event, then destroys the card.
        Assert.True(tCard == null);

        View_SkillDetail tWall = Host.view<View_SkillDetail>();
        // With the flags left at their defaults, the right button is used.
        tWall.initView_SkillDetail(2, 3, "Equip", "Sell");
        // For type 2 the value is a plain number, not a percentage.
        Assert.Equal("160", tWall.labelValue.text);
        Assert.Equal("Sell", tWall.labelRightFunction.text);
        tWall.rightFunctionEvent += () => tRan += "right";
        tWall.SendMessage("clickRight");
        Assert.True(tWall == null);
        // Proves that each event ran once, left before right.
        Assert.Equal("leftright", tRan);
    }

    // Upgrade: request, blink, sound, level and value old to new, one tip under tipPos, gain, SP left; no cost at level 10.
    [Fact]
    public void skillUpgradeRollsToTheNewLevelAndCostsNothingAtTen()
    {
        Host.login();
        SoundMgr tSound = Host.view<SoundMgr>();
        View_SkillUpgrade tView = upgradeView(1);
        // Before the upgrade: 500 SP, level 3, +14% and a cost of 40.
        Assert.Equal("500 3 +14% -40", string.Join(" ", tView.currentSP.text, tView.levelLabel.text, tView.valueLabel.text, tView.consumeLabel.text));
        tView.SendMessage("upgrade");
        Assert.True(Engine.runUntil(() => tSound.lastSystemSound == SystemSoundType.System_SkillUpgrade));
        // During the animation the level label's blink is off and the value has not yet rolled to
        // +18%.
        Assert.False(tView.levelLabel.enabled);
        Assert.NotEqual("+18%", tView.valueLabel.text);
        Assert.Equal("LV.3 LV.4 +14% + 4%", string.Join(" ", tView.oldLevelLabel.text, tView.newLevelLabel.text, tView.oldValueLabel.text, tView.addValueLabel.text));
        // One tip named Improve_Normal sits under tipPos.
        Assert.Equal(1, tView.tipPos.childCount);
        Assert.Same(tView.tipPos, GameObject.Find("Improve_Normal").transform.parent);
        Engine.runUntilIdle();
        // After idle: 500 − 40 = 460 SP, level 4, +14% + 4% = +18%, and the next cost is 50.
        Assert.Equal("460 4 +18% -50", string.Join(" ", tView.currentSP.text, tView.levelLabel.text, tView.valueLabel.text, tView.consumeLabel.text));
        Assert.True(tView.levelLabel.enabled);

        tView.closeView();
        // Skill 2 starts with a cost of 100. One upgrade takes it to level 10, where the cost
        // shows 0.
        View_SkillUpgrade tWall = upgradeView(2);
        Assert.Equal("-100", tWall.consumeLabel.text);
        tWall.SendMessage("upgrade");
        Assert.True(Engine.runUntil(() => tWall.levelLabel.text == "10"));
        Assert.Equal("0", tWall.consumeLabel.text);
    }

    // Each tab shows its text from the top.
    [Fact]
    public void guideHelpShowsEachTabsTextFromTheTop()
    {
        Host.reset();
        GuideHelpView tHelp = Host.view<GuideHelpView>(v => v.texts = new[] { new TextAsset("How to fight"), new TextAsset("How to shop") });
        tHelp.tabView.tabs = Host.objects(2);
        // One frame fills the label from the first tab's text.
        Engine.runFrame();
        Assert.Equal("How to fight", tHelp.label.text);
        // The panel is scrolled away from the top first, so the reset to zero on a tab switch can
        // be seen.
        tHelp.panel.transform.localPosition = new Vector3(0f, 240f, 0f);
        Host.chooseTab(tHelp.tabView, 1);
        Assert.Equal("How to shop", tHelp.label.text);
        Assert.Equal(Vector3.zero, tHelp.panel.transform.localPosition);
    }
}
