/*
 * Shows a skill at a given level as a popup: name in quality color, icon, level, value, recycle
 * SP, scope and description, plus two labeled action buttons that can be hidden. Each button
 * raises its event and then destroys the view.
 */
using UnityEngine;

public class View_SkillDetail : BaseView
{
    #region Attribute

    public UILabel labelName;

    public UISprite spriteSkillIcon;

    public UILabel labelLevelShort;

    public UILabel labelLevel;

    public UILabel labelValue;

    public UILabel labelSP;

    public UISprite spriteScope;

    public UISprite spriteTypeSign;

    public UILabel labelDescription;

    public UILabel labelLeftFunction;

    public UILabel labelRightFunction;

    public GameObject functionLeft;

    public GameObject functionRight;

    public UIButtonMessage chooseButton;

    #endregion

    #region Public Events

    public event EventWithNoArgs leftFunctionEvent;

    public event EventWithNoArgs rightFunctionEvent;

    #endregion

    #region Public Methods

    public void initView_SkillDetail(int pSkillID, int pLevel, string pLeftStr,string pRightStr, bool pShowLeftFunc = true, bool pShowRightFunc = true)
    {
        base.initView();

        transform.localPosition = new Vector3(0f, 0f, -600f);

        SkillData skillData = SkillPrototype.getSkillPrototype(GameData.singleTon().skillPrototype, pSkillID);
        // The level's grade value supplies the recycle SP and the shown value.
        SkillGradeValue tGradeValue = SkillPrototype.getSkillGradeValueByGrade(skillData, pLevel);

        labelName.text = skillData.skillName;

        spriteSkillIcon.atlas = ResourceLoader.loadAtlasByItemType(ItemType.skill);
        spriteSkillIcon.spriteName = skillData.iconName;

        labelName.color = NounMapper.getColorByQuality(skillData.quality);
        labelName.effectColor = UsefulMath.getColorByFactor(labelName.color, 0.8f);

        labelLevelShort.text = pLevel.ToString();
        labelLevel.text = pLevel.ToString();
        labelSP.text = tGradeValue.recycleSP.ToString();
        // Skill type 0 shows a percentage with a type sign; for example, initialForce 12.7 gives
        // "+12%", and other types show just "12".
        if (skillData.skillType == 0)
        {
            labelValue.text = "+" + Mathf.FloorToInt(SkillPrototype.getSkillGradeValueByGrade(skillData, pLevel).initialForce).ToString() + "%";
            spriteTypeSign.spriteName = NounMapper.getEquipmentValueSignByType(skillData.logicType);
        }
        else
        {
            labelValue.text = Mathf.FloorToInt(SkillPrototype.getSkillGradeValueByGrade(skillData, pLevel).initialForce).ToString();
        }
        // The scope sprite is chosen from the skill's logicType for every skill type.
        spriteScope.spriteName = NounMapper.getSkillScopeName(skillData.logicType);
        labelDescription.text = skillData.skillDescription;
        labelLeftFunction.text = pLeftStr;
        labelRightFunction.text = pRightStr;

        // Each button can be hidden independently; both show by default.
        functionLeft.SetActive(pShowLeftFunc);
        functionRight.SetActive(pShowRightFunc);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// 执行最左侧的功能，并关闭页面
    /// </summary>
    private void clickLeft()
    {
        if (leftFunctionEvent != null)
        {
            leftFunctionEvent();
        }
        // The view is destroyed after the listener runs, whether or not one is attached.
        Destroy(gameObject);
    }

    /// <summary>
    /// 执行最右侧的功能，并关闭页面
    /// </summary>
    private void clickRight()
    {
        if (rightFunctionEvent != null)
        {
            rightFunctionEvent();
        }
        Destroy(gameObject);
    }

    #endregion
}
