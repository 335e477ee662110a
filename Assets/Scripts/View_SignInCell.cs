/*
 * Shows one sign-in reward card. configSignInCell takes an item's name, quality color, icon, count
 * and soul or piece marks from the item data and the prototype matching its type. open reveals the
 * card only once: it sets showed, raises openEvent with index and starts the card and item scale
 * tweens.
 */
using UnityEngine;

public class View_SignInCell : MonoBehaviour
{
    #region Attribute

    public UILabel labelName;

    public UISprite spriteItemIcon;

    public UISprite spritePieceNumber;

    public UILabel labelCount;

    public GameObject soulSign;

    public GameObject pieceSign;

    public GameObject inActiveSign;

    /// <summary>
    /// Set by open; once true, later open calls do nothing.
    /// </summary>
    [HideInInspector]
    public bool showed = false;

    public TweenScale cardTween;

    public TweenScale itemTween;

    [HideInInspector]
    public int index;

    #endregion

    #region Public Events

    public event EventWithInt openEvent;

    #endregion

    #region Public Methods

    #region Operation Methods

    public void configSignInCell(SignInRewardData pRewardData)
    {
        ItemData tData = ItemPrototype.getItemDataByID(pRewardData.itemID);

        // 名字
        labelName.text = tData.itemName;

        // 颜色
        int tQuality = 0;
        // Stays 1 except for pieces, so non-piece cards use the "Piece_1" corner sprite.
        int tOrder = 1;
        // Quality comes from the hero, equipment, skill or piece prototype; fortune, consumable
        // and unknown types use quality 0.
        switch ((ItemType)tData.type)
        {
            case ItemType.hero:
                HeroData heroData = HeroPrototype.getHeroPrototype(GameData.singleTon().heroPrototype, tData.prototypeID);
                tQuality = heroData.quality;

                break;
            case ItemType.heroSoul:
                HeroData heroDataSoul = HeroPrototype.getHeroPrototype(GameData.singleTon().heroPrototype, tData.prototypeID);
                labelName.text += " " + Localization.instance.Get("HeroSoul_Soul");
                tQuality = heroDataSoul.quality;

                break;
            case ItemType.equipment:
                EquipmentData tEquipmentData = EquipmentPrototype.getEquipmentPrototype(GameData.singleTon().equipmentPrototype, tData.prototypeID);
                tQuality = tEquipmentData.quality;

                break;
            case ItemType.skill:
                SkillData tSkillData = SkillPrototype.getSkillPrototype(GameData.singleTon().skillPrototype, tData.prototypeID);
                tQuality = tSkillData.quality;

                break;
            case ItemType.piece:
                PieceData tPieceData = PiecePrototype.getPieceDataByID(GameData.singleTon().piecePrototype, tData.prototypeID);
                SkillData tPieceSkillData = SkillPrototype.getSkillPrototype(GameData.singleTon().skillPrototype, tPieceData.skillID);

                // A piece shows its skill's icon name with "_Piece" appended and takes the skill's
                // quality.
                tData.itemIcon = tPieceSkillData.iconName + "_Piece";
                tOrder = tPieceData.order;
                tQuality = tPieceSkillData.quality;

                break;
            case ItemType.fortune:

                tQuality = 0;
                break;
            case ItemType.consumeItem:

                tQuality = 0;
                break;
            default:

                tQuality = 0;
                break;
        }

        labelName.color = NounMapper.getColorByQuality(tQuality);
        // The outline color is derived from the name color with factor 0.8.
        labelName.effectColor = UsefulMath.getColorByFactor(labelName.color, 0.8f);

        // Icon
        spriteItemIcon.atlas = ResourceLoader.loadAtlasByItemType((ItemType)tData.type);
        spriteItemIcon.spriteName = tData.itemIcon;

        // ICON角标
        spritePieceNumber.spriteName = "Piece_" + tOrder;

        // 数量
        labelCount.text = "X " + NounMapper.getShortNumber(pRewardData.itemCount);

        // 魂标记
        soulSign.SetActive(tData.type == (int)ItemType.heroSoul);

        // 碎片标记
        pieceSign.SetActive(tData.type == (int)ItemType.piece);
    }

    public void setActive(bool pActive)
    {
        // Passing false shows the inactive overlay, marking a reward the player did not get.
        inActiveSign.SetActive(!pActive);
    }

    public void open()
    {
        if (showed)
        {
            return;
        }
        showed = true;
        // openEvent fires before the tweens start, and only on the first open.
        if (openEvent != null)
        {
            openEvent(index);
        }

        cardTween.enabled = true;
        itemTween.enabled = true;
        
    }

    #endregion

    #endregion
}
