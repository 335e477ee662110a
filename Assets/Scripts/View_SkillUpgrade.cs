/*
 * Runs a skill upgrade screen for one player skill, identified by skillIndex.
 * initView_SkillUpgrade fills it without animation. upgrade sends the request, and the
 * skillUpgradeData event reaches upgradeFinish, which plays blinks, a sound, an effect and a tip
 * and then fills it again with rolling values. oldValue carries the last shown attribute value
 * from one fill to the next, and playerData events roll the SP label to the new total.
 */
using UnityEngine;

public class View_SkillUpgrade : BaseView
{
    #region Attribute

    public Transform upgradeEffectTrans;

    public UISprite iconSprite;

    public UILabel nameLabel;

    public UILabel levelLabel;

    public UISprite spriteTypeSign;

    public UISprite spriteTypeSign_Predict;

    public UILabel descriptionLabel;

    public UILabel upgradeLevelLabel;

    public UILabel oldLevelLabel;

    public UILabel newLevelLabel;

    public UILabel oldValueLabel;

    public UILabel valueLabel;

    public UIBlink blinkArrow;

    public UILabel consumeLabel;

    public UILabel addValueLabel;

    public UILabel currentSP;

    public Transform tipPos;

    /// <summary>
    /// Key used to look up the player's skill on every fill and to send the upgrade request.
    /// </summary>
    private long skillIndex;

    /// <summary>
    /// Last shown attribute value, used as the start of the next roll.
    /// </summary>
    private int oldValue;

    #endregion

    #region Unity Events

    private void OnEnable()
    {
        GameData.singleTon().registerEvent(CommandName.playerData, refreshSP);
        GameData.singleTon().registerEvent(CommandName.skillUpgradeData, upgradeFinish);
    }

    private void OnDisable()
    {
        GameData.singleTon().unregisterEvent(CommandName.playerData, refreshSP);
        GameData.singleTon().unregisterEvent(CommandName.skillUpgradeData, upgradeFinish);
    }

    #endregion

    #region Public Methods

    public void initView_SkillUpgrade(long pSkillIndex)
    {
        base.initView();

        transform.localPosition = new Vector3(0f, 0f, -1000f);

        skillIndex = pSkillIndex;

        currentSP.text = GameData.singleTon().playerData.skillSpoint.ToString();

        fillInformation(false);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// 根据玩家的技能下标，将NGUI进行填充
    /// pRollValue为true将让文本以滚动的形式变化为实际数值
    /// </summary>
    private void fillInformation(bool pRollValue = false)
    {
        PlayerSkill tPlayerSkill = PlayerSkillData.getPlayerSkillData(skillIndex);
        SkillData tDefaultSkill = SkillPrototype.getSkillPrototype(GameData.singleTon().skillPrototype, tPlayerSkill.skillID);

        // Grade values are read at skillLevel - 1 and at skillLevel; the difference in
        // initialForce is the gain shown on upgrade, and the second also gives the next SP cost.
        SkillGradeValue tNowGradeValue = SkillPrototype.getSkillGradeValueByGrade(tDefaultSkill, tPlayerSkill.skillLevel - 1);

        SkillGradeValue tNextGradeValue = SkillPrototype.getSkillGradeValueByGrade(tDefaultSkill, tPlayerSkill.skillLevel);

        // name 技能名
        iconSprite.atlas = ResourceLoader.loadAtlasByItemType(ItemType.skill);
        iconSprite.spriteName = tDefaultSkill.iconName;

        nameLabel.text = tDefaultSkill.skillName;
        levelLabel.text = tPlayerSkill.skillLevel.ToString();
        if (tDefaultSkill.skillType == 0)
        {
            spriteTypeSign.spriteName = NounMapper.getEquipmentValueSignByType(tDefaultSkill.logicType);
            spriteTypeSign_Predict.spriteName = NounMapper.getEquipmentValueSignByType(tDefaultSkill.logicType);
            // For percentage skills, the roller adds "+" and "%" around the rolled number.
            valueLabel.GetComponent<NumberRoller>().prefix = "+";
            valueLabel.GetComponent<NumberRoller>().suffix = "%";
        }
        descriptionLabel.text = tDefaultSkill.skillDescription;

        // 等级
        if (pRollValue)
        {
            // Must run before upgradeLevelLabel is overwritten below, because it still holds the
            // previous level.
            oldLevelLabel.text = "LV." + upgradeLevelLabel.text;
            newLevelLabel.text = "LV." + tPlayerSkill.skillLevel;

        }
        else
        {
            oldLevelLabel.text = "LV." + tPlayerSkill.skillLevel;
        }
        upgradeLevelLabel.text = tPlayerSkill.skillLevel.ToString();

        // 属性
        int tAttributeValue = Mathf.FloorToInt(SkillPrototype.getSkillGradeValueByGrade(tDefaultSkill, tPlayerSkill.skillLevel).initialForce);
        if (pRollValue)
        {
            // Copies the previous value text before rolling, then rolls from oldValue to the new
            // value over 0.5 s and stores the new value for the next roll.
            oldValueLabel.text = valueLabel.text;
            valueLabel.GetComponent<NumberRoller>().rollNumber(oldValue, tAttributeValue, 0.5f);
            oldValue = tAttributeValue;
        }
        else
        {
            oldValue = tAttributeValue;
            if(tDefaultSkill.skillType==0)
            {
                oldValueLabel.text = "+" + tAttributeValue + "%";
                valueLabel.text = "+" + tAttributeValue + "%";
            }
            else
            {
                oldValueLabel.text = tAttributeValue.ToString();
                valueLabel.text = tAttributeValue.ToString();
            }
        }

        // 品质
        nameLabel.color = NounMapper.getColorByQuality(tDefaultSkill.quality);
        nameLabel.effectColor = UsefulMath.getColorByFactor(nameLabel.color, 0.8f);


        // Up to level 10, the consume label shows the next cost, and at level 10 exactly it shows
        // "0"; above 10 the gain label is cleared.
        if (tPlayerSkill.skillLevel <= 10)
        {
            
            if (pRollValue)
            {
                if (tDefaultSkill.skillType == 0)
                {
                    // For example, initialForce 20 at the lower grade and 25 at the higher one
                    // shows "+ 5%".
                    addValueLabel.text = "+ " + (tNextGradeValue.initialForce - tNowGradeValue.initialForce) + "%";
                }
                else
                {
                    addValueLabel.text = "+ " + (tNextGradeValue.initialForce - tNowGradeValue.initialForce);
                }

            }
            

            if (tPlayerSkill.skillLevel < 10)
            {
                consumeLabel.text = "-" + tNextGradeValue.upgradeNeedSP;
            }
            else
            {
                consumeLabel.text = "0";
          
            }
        }
        else
        {
            addValueLabel.text = string.Empty;

     
        }

    }

    private void refreshSP()
    {
        // Rolls from the number shown to the player's current skill points; int.Parse needs the
        // label to hold a plain integer, as initView_SkillUpgrade and the roller set it.
        currentSP.GetComponent<NumberRoller>().rollNumber(int.Parse(currentSP.text), GameData.singleTon().playerData.skillSpoint, 0.5f);
    }

    #region Operation Methods

    /// <summary>
    /// 进行技能升级
    /// </summary>
    private void upgrade()
    {
        PopViewManager.showWaiting(true);
        SkillDataRequester.requestSkillUpgradeData(skillIndex);
    }

    private void upgradeFinish()
    {
        PopViewManager.showWaiting(false);
        blinkArrow.blink();
        levelLabel.GetComponent<UIBlink>().blink();
        GameData.singleTon().currentSoundMgr.playSystemSound(SystemSoundType.System_SkillUpgrade);
        
        // The upgrade effect is attached under upgradeEffectTrans with its position, rotation and
        // scale reset.
        GameObject upEffect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/prefab/ui_eff/ui_Use_eff/ui_shengji_eff"));
        upEffect.transform.parent = upgradeEffectTrans;
        upEffect.transform.localPosition = Vector3.zero;
        upEffect.transform.localRotation = Quaternion.identity;
        upEffect.transform.localScale = Vector3.one;

        NGUITools.AddChild(tipPos.gameObject, (GameObject)Resources.Load("UI/Others/TipTitle/Improve_Normal"));

        // Fills the view again with rolling, so the old level and value labels show the state
        // before the upgrade.
        fillInformation(true);
    }

    #endregion

    #endregion
}
