/*
 * Configures one login reward cell's title, icon, text, background and button, and reports a click
 * to chooseEvent with the cell's index.
 */
using UnityEngine;

public class View_LoginRewardCell : OWTableViewCell {
    public UILabel labelTitle;
    public UISprite spriteIcon;
    public UILabel labelContent;
    public UISprite spriteBack;
    public UILabel chooseLabel;
    public GameObject glowSign;
    public GameObject chooseButton;
    public GameObject chooseButtonBlink;

    public event EventWithInt chooseEvent;

    public void configView_LoginRewardCell(string pTitle, string pIcon, string pContent, bool pCanTake = false, bool pReached = false) {
        labelTitle.text = pTitle;
        spriteIcon.atlas = ResourceLoader.loadAtlasByItemType(ItemType.consumeItem);
        spriteIcon.spriteName = pIcon;
        labelContent.text = pContent;

        // A reached day gets the red background sprite.
        spriteBack.spriteName = pReached ? "backgruond_diaoluobeiban_red" : "backgruond_diaoluobeiban";

        // Only when pCanTake is true does the button get its message component enabled, the glow
        // and blink shown, and the take label with gold images. Otherwise it shows the taken label
        // with off images.
        glowSign.SetActive(pCanTake);
        chooseButtonBlink.SetActive(pCanTake);
        chooseButton.GetComponent<UIButtonMessage>().enabled = pCanTake;
        if (pCanTake) {
            chooseLabel.text = Localization.instance.Get("LoginReward_Take");
            chooseButton.GetComponent<UIImageButton>().setImageName("button_1_Gold", "button_1_liang_Gold");
        } else {
            chooseLabel.text = Localization.instance.Get("LoginReward_Taken");
            chooseButton.GetComponent<UIImageButton>().setImageName("button_1_off", "button_1_off");
        }
        // The button is shown only for a reached day, so an unreached day shows no button whatever
        // pCanTake is.
        chooseButton.SetActive(pReached);
    }

    void choose() {
        if (chooseEvent != null) {
            chooseEvent(mIndex);
        }
    }
}
