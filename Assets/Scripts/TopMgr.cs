/*
 * Registers itself with GameData in Awake and shows the map part when asked.
 */
using UnityEngine;

/// <summary>The main scene's top manager.</summary>
public class TopMgr : MonoBehaviour
{
    public FuncMgr funcMgr;

    public GameObject mapPart;

    void Awake()
    {
        GameData.singleTon().currentTopMgr = this;
    }

    public void showMap()
    {
        mapPart.SetActive(true);
    }
}
