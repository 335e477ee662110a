/*
 * Names every request and reply: sendRequest sends a member's name under the key command, and
 * handleReplies parses a reply's CommandName key back into a member, so renaming a member changes
 * what goes over the wire.
 */
using UnityEngine;

public enum CommandName
{
    loginData,
    playerData,
    playerMailData,
    mailGetItemData,
    mailNotifyData,
    mailClearData,
    ActivityCumulationLoginCheckData,
    ActivityCumulationLoginExecuteData,
    activitySignInExecuteData,
    itemGoodsData,
    giftGoodsData,
    buyGoodsData,
    RechargeList,
    feedBackData,
    cdKeyData,
    skillUpgradeData
}
