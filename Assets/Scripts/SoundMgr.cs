/*
 * Registers itself with GameData in Awake and keeps the music and sound switches in PlayerPrefs.
 * Each setter saves at once, and a switch that was never set reads as on.
 */
using UnityEngine;

/// <summary>Music and sound switches, kept in PlayerPrefs; no audio here, so a sound played is recorded.</summary>
public class SoundMgr : MonoBehaviour
{
    [HideInInspector]
    public SystemSoundType lastSystemSound;

    void Awake()
    {
        GameData.singleTon().currentSoundMgr = this;
    }

    public void playSystemSound(SystemSoundType pType)
    {
        // While sound is off nothing is recorded, so lastSystemSound keeps its earlier value.
        if (isSoundOn())
        {
            lastSystemSound = pType;
        }
    }

    public bool isMusicOn()
    {
        return PlayerPrefs.GetInt("MusicOn", 1) == 1;
    }

    public bool isSoundOn()
    {
        return PlayerPrefs.GetInt("SoundOn", 1) == 1;
    }

    public void setMusicOn(bool pOn)
    {
        PlayerPrefs.SetInt("MusicOn", pOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void setSoundOn(bool pOn)
    {
        PlayerPrefs.SetInt("SoundOn", pOn ? 1 : 0);
        PlayerPrefs.Save();
    }
}
