/*
 * Shows one mail in a table cell and reports taps as the cell's mIndex through chooseEvent and
 * checkEvent, which View_MailList maps back to its mail list.
 */
using UnityEngine;

public class View_MailCell : OWTableViewCell {
    public UILabel labelTitle;            //邮件标题
    public UILabel labelTime;              //收到时间
    public UILabel labelContent;         //具体内容
    public UIImageButton buttonFunction;        //功能按钮
    public UILabel labelFunction;                  //功能按钮的label

    public event EventWithInt chooseEvent;
    public event EventWithInt checkEvent;

    /// <summary>
    /// Item mail labels its button take or taken, with taken also greying the button and disabling
    /// its UIButtonMessage; functionType 1 or 2 labels a jump to arena or treasure hunt; any other
    /// mail hides the button.
    /// </summary>
    public void configView_MailCell(PlayerMail pPlayerMail) {
        labelTitle.text = pPlayerMail.title;
        labelContent.text = pPlayerMail.content;
        labelTime.text = pPlayerMail.receiveTime;
        if (pPlayerMail.hasItem) {
            if (pPlayerMail.hasTaken) {
                labelFunction.text = Localization.instance.Get("Mail_Taken");
                buttonFunction.setImageName("button_1_off", "button_1_off");
                buttonFunction.GetComponent<UIButtonMessage>().enabled = false;
            } else {
                labelFunction.text = Localization.instance.Get("Mail_Get");
            }
        } else if (pPlayerMail.functionType == 1) {
            labelFunction.text = Localization.instance.Get("Mail_ToArena");
        } else if (pPlayerMail.functionType == 2) {
            labelFunction.text = Localization.instance.Get("Mail_ToTreasureHunt");
        } else {
            buttonFunction.gameObject.SetActive(false);
        }
    }

    void choose() {
        // The null check avoids throwing when nothing has subscribed.
        if (chooseEvent != null) {
            chooseEvent(mIndex);
        }
    }

    void check() {
        if (checkEvent != null) {
            checkEvent(mIndex);
        }
    }
}
