/*
 * Drives the mail, sign-in, login-reward and notice screens through Unity messages and checks the
 * labels, signs and pop-ups they end in. Most tests log in with Host.login, build a view with
 * Host.view, fill the fields the view reads, call initView, then send the view's own message names
 * through SendMessage. Waits go through Engine.runUntil inside Assert.True, so a state that is
 * never reached fails the test. The helpers read a table's cells in child order, so every
 * positional expectation depends on the order in which the view builds its rows. The "game"
 * collection keeps these tests from running in parallel with other tests in that collection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ScreenTests
{
    /// <summary>
    /// Looks up the localized string, so assertions compare against the text the screen itself
    /// should pick rather than a fixed translation.
    /// </summary>
    static string text(string pKey) { return Localization.instance.Get(pKey); }

    /// <summary>
    /// The object starts inactive, so a later activeSelf of true can only mean the view switched it
    /// on.
    /// </summary>
    static GameObject off()
    {
        GameObject tGo = new GameObject("off");
        tGo.SetActive(false);
        return tGo;
    }

    /// <summary>
    /// Returns one entry per child in transform order. GetComponent gives null for a child without
    /// a T, so the list length is the child count rather than the number of T components; the
    /// take-all test filters out those nulls.
    /// </summary>
    static List<T> children<T>(Component pParent) where T : Component
    {
        List<T> tList = new List<T>();
        for (int i = 0; i < pParent.transform.childCount; i++) tList.Add(pParent.transform.GetChild(i).GetComponent<T>());
        return tList;
    }

    static List<View_MailCell> mails(View_MailList pView) { return children<View_MailCell>(pView.mailTable.table); }

    /// <summary>
    /// Titles in display order, so a comparison against an array also checks the row order.
    /// </summary>
    static string[] titles(View_MailList pView) { return mails(pView).Select(c => c.labelTitle.text).ToArray(); }

    /// <summary>
    /// Gives the list one untaken-mail sign per tab and three tabs. Callers must log in first,
    /// because this helper does not. It returns only after tab 0 has built its two rows.
    /// </summary>
    static View_MailList openMail()
    {
        View_MailList tView = Host.view<View_MailList>(v => v.untakenMailSigns = Host.objects(3));
        tView.tabView.tabs = Host.objects(3);
        tView.initView();
        Assert.True(Engine.runUntil(() => mails(tView).Count == 2));
        return tView;
    }

    /// <summary>
    /// True when every tab's untaken sign is hidden; with no signs at all it would also be true.
    /// </summary>
    static bool allTaken(View_MailList pView) { return pView.untakenMailSigns.All(s => !s.activeSelf); }

    /// <summary>
    /// Logs in and creates a SoundMgr before the view, so opening a card has a sound manager; the
    /// tests read its last sound through GameData. The click mask and exit button start off, so the
    /// tests can see when the view shows them.
    /// </summary>
    static View_SignInList openSignIn()
    {
        Host.login();
        new GameObject("SoundMgr").AddComponent<SoundMgr>();
        View_SignInList tView = Host.view<View_SignInList>(v => { v.clickMask = off(); v.exitButton = off(); });
        tView.initView();
        return tView;
    }

    /// <summary>
    /// Checks a turned card. The outline colour is the name colour scaled by 0.8 with alpha 1, so
    /// blue (0, 0.5, 1) must give (0, 0.4, 0.8, 1). The piece and soul signs may show only for
    /// their own item type, so any other type asserts that both are off.
    /// </summary>
    static void assertCard(View_SignInCell pCell, string pName, Color pColor, ItemType pType, string pIcon, string pCount)
    {
        Assert.Equal(pName, pCell.labelName.text);
        Assert.Equal(pColor, pCell.labelName.color);
        Assert.Equal(new Color(pColor.r * 0.8f, pColor.g * 0.8f, pColor.b * 0.8f, 1f), pCell.labelName.effectColor);
        Assert.Same(ResourceLoader.loadAtlasByItemType(pType), pCell.spriteItemIcon.atlas);
        Assert.Equal(pIcon, pCell.spriteItemIcon.spriteName);
        Assert.Equal(pCount, pCell.labelCount.text);
        Assert.Equal(pType == ItemType.piece, pCell.pieceSign.activeSelf);
        Assert.Equal(pType == ItemType.heroSoul, pCell.soulSign.activeSelf);
    }

    [Fact] // Mail: tabs list types 1/2/9, untaken signs, taking an item shows it and the push marks it taken.
    public void mailTabsListTheirTypesAndATakenItemShowsAndMarksTheMail()
    {
        Host.login();
        View_MailList tView = openMail();
        Assert.Equal(new[] { "Welcome gift", "Server notice" }, titles(tView));
        // The first tab-0 mail carries an item, so its button reads Mail_Get; the second has none,
        // so its button is hidden.
        Assert.Equal(text("Mail_Get"), mails(tView)[0].labelFunction.text);
        Assert.False(mails(tView)[1].buttonFunction.gameObject.activeSelf);
        Host.chooseTab(tView.tabView, 1);
        Assert.Equal(new[] { "Arena reward", "Arena challenge" }, titles(tView));
        Host.chooseTab(tView.tabView, 2);
        Assert.Equal(new[] { "Treasure found", "Treasure robbed" }, titles(tView));
        // Nothing has been taken yet, so all three tabs still flag untaken mail.
        Assert.True(tView.untakenMailSigns.All(s => s.activeSelf));

        // Takes the first mail of tab 2, which is the tab now shown.
        mails(tView)[0].SendMessage("choose");
        // Only tab 2's sign clears, so tab 2 has no other untaken mail, while tabs 0 and 1 keep
        // theirs. The pop-up text takes the form "name X count".
        Assert.True(Engine.runUntil(() => !tView.untakenMailSigns[2].activeSelf));
        Assert.Equal("Fireball Piece X 3", Host.popup);
        Assert.True(tView.untakenMailSigns[0].activeSelf && tView.untakenMailSigns[1].activeSelf);
        // The row keeps its title after the take, and its button is disabled so the mail cannot be
        // taken twice.
        View_MailCell tCell = mails(tView)[0];
        Assert.Equal("Treasure found", tCell.labelTitle.text);
        Assert.Equal(text("Mail_Taken"), tCell.labelFunction.text);
        Assert.False(tCell.buttonFunction.GetComponent<UIButtonMessage>().enabled);
    }

    [Fact] // Take all: one list of every untaken item, then "Mail_NoItemMail" when none is left.
    public void takeAllShowsOneListOfEverythingThenNoItemMail()
    {
        Host.login();
        View_MailList tView = openMail();
        // Sent while tab 0 is shown, yet it empties the untaken signs of every tab.
        tView.SendMessage("getAll");
        Assert.True(Engine.runUntil(() => allTaken(tView)));
        // All four items go into one pop-up, joined by "\n" in this order. Exactly one
        // TipErrorView under uiRoot shows they were not given one pop-up each, and the waiting
        // view is hidden once the reply has arrived.
        Assert.Equal("Small Potion X 5\nGold X 1000\nIron Sword X 1\nFireball Piece X 3", Host.popup);
        Assert.Single(children<TipErrorView>(PopViewManager.uiRoot.transform), c => c != null);
        Assert.False(PopViewManager.waitingView.activeSelf);
        Assert.Equal(text("Mail_Taken"), mails(tView)[0].labelFunction.text);

        // Asserted without any wait, so the no-item answer is given at once, with no request.
        tView.SendMessage("getAll");
        Assert.Equal(text("Mail_NoItemMail"), Host.popup);
    }

    [Fact] // Clear trash asks first, clears on sure, and with no mail says "Mail_NoMail".
    public void clearTrashAsksFirstThenClearsAndAnEmptyListSaysNoMail()
    {
        Host.login();
        View_MailList tView = openMail();
        // Takes everything first, so both tab-0 mails are taken before the trash is cleared.
        tView.SendMessage("getAll");
        Assert.True(Engine.runUntil(() => allTaken(tView)));

        tView.SendMessage("clearTrash");
        TipChooseView tAsk = Host.pop<TipChooseView>();
        Assert.Equal(text("Mail_ClearTrash"), tAsk.labelTitle.text);
        // Running until idle without answering leaves both rows in place: nothing is cleared
        // before "sure".
        Engine.runUntilIdle();
        Assert.Equal(2, mails(tView).Count);
        tAsk.SendMessage("sure");
        // Unity's == reports the destroyed dialog as null.
        Assert.True(tAsk == null);
        Assert.True(Engine.runUntil(() => mails(tView).Count == 0));

        // The list is now empty, so the answer comes at once and no question is asked.
        tView.SendMessage("clearTrash");
        Assert.Equal(text("Mail_NoMail"), Host.popup);
    }

    [Fact] // An arena or treasure-hunt mail shows the map and opens that screen in place of the mail list.
    public void anArenaOrTreasureHuntMailOpensThatScreen()
    {
        Host.login();
        TopMgr tTop = Host.view<TopMgr>(t => t.mapPart = off());
        // Each round pairs a tab, the button label its second mail should show, and the name of
        // the screen that choosing it opens.
        foreach ((int tTab, string tLabel, string tScreen) in new[] { (1, "Mail_ToArena", "View_ArenaList"), (2, "Mail_ToTreasureHunt", "View_TreasureHunt") })
        {
            // The map part is reset every round, so each round checks that its own choice turned
            // the map on again.
            tTop.mapPart.SetActive(false);
            View_MailList tView = openMail();
            Host.chooseTab(tView.tabView, tTab);
            Assert.Equal(text(tLabel), mails(tView)[1].labelFunction.text);
            mails(tView)[1].SendMessage("choose");
            Assert.True(tView == null);
            Assert.True(tTop.mapPart.activeSelf);
            // The opened screen is found by its object name under uiRoot.
            Assert.NotNull(PopViewManager.uiRoot.transform.Find(tScreen));
        }
    }

    [Fact] // Sign-in: nine cards; each turned card shows the next gained reward.
    public void signInCardsShowTheGainedRewardsInTurn()
    {
        View_SignInList tView = openSignIn();
        List<View_SignInCell> tCells = children<View_SignInCell>(tView.rewardContainer.transform);
        // Nine cards are expected in the reward container.
        Assert.Equal(9, tCells.Count);

        // Set to another sound first, so the later check proves that opening a card played
        // OpenChest.
        GameData.singleTon().currentSoundMgr.lastSystemSound = SystemSoundType.System_SkillUpgrade;
        // Card 4 is opened before card 0 and gets the first reward, Small Potion X 10; card 0 gets
        // the second, Gold X 5000. Rewards follow the order of opening, not the card's position.
        tCells[4].SendMessage("open");
        tCells[0].SendMessage("open");
        assertCard(tCells[4], "Small Potion", Color.white, ItemType.consumeItem, "Item_Potion", "X 10");
        assertCard(tCells[0], "Gold", Color.white, ItemType.fortune, "Item_Gold", "X 5000");
        Assert.Equal("Piece_1", tCells[0].spritePieceNumber.spriteName);
        Assert.False(tCells[4].inActiveSign.activeSelf);
        Assert.Equal(SystemSoundType.System_OpenChest, GameData.singleTon().currentSoundMgr.lastSystemSound);
        // Only the two opened cards are turned, and after idle the mask and exit button are still
        // off, so the view is still waiting for more picks.
        Assert.Equal(2, tCells.Count(c => c.showed));
        Engine.runUntilIdle();
        Assert.False(tView.clickMask.activeSelf || tView.exitButton.activeSelf);
    }

    [Fact] // The last chosen card sends the sign-in; the others turn over greyed with the missed rewards.
    public void theLastCardSendsTheSignInAndTurnsTheRestWithMissedRewards()
    {
        View_SignInList tView = openSignIn();
        bool tSent = false;
        // The handler only records that the sign-in command went out.
        GameData.singleTon().registerEvent(CommandName.activitySignInExecuteData, () => tSent = true);
        List<View_SignInCell> tCells = children<View_SignInCell>(tView.rewardContainer.transform);
        // Three opens reach the last pick. Its card is Iron Sword in blue, and the click mask
        // appears straight away.
        for (int i = 0; i < 3; i++) tCells[i].SendMessage("open");
        assertCard(tCells[2], "Iron Sword", new Color(0f, 0.5f, 1f, 1f), ItemType.equipment, "Equip_IronSword", "X 1");
        Assert.True(tView.clickMask.activeSelf);
        // Waits for both the sent command and the exit button.
        Assert.True(Engine.runUntil(() => tSent && tView.exitButton.activeSelf));

        // The six unopened cards must all turn with their grey sign on; the three chosen cards
        // must have it off.
        List<View_SignInCell> tRest = tCells.Skip(3).ToList();
        Assert.True(tRest.All(c => c.showed && c.inActiveSign.activeSelf));
        Assert.True(tCells.Take(3).All(c => !c.inActiveSign.activeSelf));
        // A soul's name is the hero name, a space and the localized soul suffix.
        string tSoul = "Swordsman " + text("HeroSoul_Soul");
        // Sorted ordinally, so the check does not depend on which unopened card got which missed
        // reward.
        Assert.Equal(new[] { "Fireball", "Fireball Piece", "Gold", "Starter Gift", "Swordsman", tSoul }, tRest.Select(c => c.labelName.text).OrderBy(n => n, System.StringComparer.Ordinal));
        Color tPurple = new Color(0.7f, 0f, 1f, 1f);
        View_SignInCell tPiece = tRest.Single(c => c.labelName.text == "Fireball Piece");
        assertCard(tPiece, "Fireball Piece", tPurple, ItemType.piece, "Skill_Fireball_Piece", "X 2");
        Assert.Equal("Piece_2", tPiece.spritePieceNumber.spriteName);
        assertCard(tRest.Single(c => c.labelName.text == tSoul), tSoul, tPurple, ItemType.heroSoul, "Hero_Swordsman", "X 5");
        // A large gold count is shown in short form, "X 200K".
        assertCard(tRest.Single(c => c.labelName.text == "Gold"), "Gold", Color.white, ItemType.fortune, "Item_Gold", "X 200K");
    }

    [Fact] // Login reward: a row a day left; today's can be taken, and taking executes and checks again.
    public void loginRewardListsTheDaysLeftAndTodaysCanBeTakenOnce()
    {
        Host.login();
        View_LoginRewardList tView = Host.view<View_LoginRewardList>();
        tView.initView();
        // Waits for seven rows, one per day.
        Assert.True(Engine.runUntil(() => tView.rewardTable.table.transform.childCount == 7));
        List<View_LoginRewardCell> tRows = children<View_LoginRewardCell>(tView.rewardTable.table);
        // Rows 0, 1, 2 and 6 read today, tomorrow, then the formatted day title with 3 and 7,
        // which is the row index plus one.
        Assert.Equal(new[] { text("LoginReward_Today"), text("LoginReward_Tomorrow"), string.Format(text("LoginReward_OtherDay"), 3), string.Format(text("LoginReward_OtherDay"), 7) }, new[] { 0, 1, 2, 6 }.Select(i => tRows[i].labelTitle.text));
        Assert.Equal("Gold X 1000", tRows[0].labelContent.text);
        Assert.Equal("Item_GiftBig", tRows[6].spriteIcon.spriteName);
        Assert.Equal(text("LoginReward_Take"), tRows[0].chooseLabel.text);
        // Only today's row shows an enabled button and a glow; tomorrow's row shows neither.
        Assert.True(tRows[0].chooseButton.activeSelf && tRows[0].glowSign.activeSelf);
        Assert.True(tRows[0].chooseButton.GetComponent<UIButtonMessage>().enabled);
        Assert.False(tRows[1].chooseButton.activeSelf || tRows[1].glowSign.activeSelf);

        tRows[0].SendMessage("choose");
        // Row 0 is fetched again on every poll rather than reusing the earlier reference.
        Assert.True(Engine.runUntil(() => children<View_LoginRewardCell>(tView.rewardTable.table)[0].chooseLabel.text == text("LoginReward_Taken")));
        View_LoginRewardCell tToday = children<View_LoginRewardCell>(tView.rewardTable.table)[0];
        Assert.False(tToday.chooseButton.GetComponent<UIButtonMessage>().enabled || tToday.glowSign.activeSelf);
        // Login leaves 10000 gold, as the shop tests show, so today's Gold X 1000 brings it to
        // 11000.
        Assert.Equal(11000, GameData.singleTon().playerData.gold);
    }

    [Fact] // Notices opened from the settings: each tab shows the board item of type index + 1.
    public void noticeTabsShowTheBoardItemOfTheirType()
    {
        Host.login();
        // Part "0" of the settings opens the notices pop-up.
        Host.view<View_Settings>().SendMessage("choosePart", "0");
        ActivityNoticesView tView = Host.pop<ActivityNoticesView>();
        // The tabs are set after the pop-up exists, and one frame is run before the first label is
        // read.
        tView.tabView.tabs = Host.objects(3);
        Engine.runFrame();
        Assert.Equal("Double gold weekend from Friday to Sunday.", tView.label.text);
        // Tab 2 is chosen before tab 1, so each switch is seen to change the label.
        Host.chooseTab(tView.tabView, 2);
        Assert.Equal("New server opens on Monday.", tView.label.text);
        Host.chooseTab(tView.tabView, 1);
        Assert.Equal("Top up for the first time and get a bonus.", tView.label.text);
    }
}
