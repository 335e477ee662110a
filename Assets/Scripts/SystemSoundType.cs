/*
 * Names the system sounds that SoundMgr.playSystemSound takes.
 */
using UnityEngine;

public enum SystemSoundType
{
    System_OpenChest,
    System_SkillUpgrade
}
