using UnityEngine;

/// <summary>Tab buttons send chooseTab with themselves; a new tab raises chooseEvent with its index.</summary>
public class TabView : MonoBehaviour
{
    public GameObject[] tabs;

    public event EventWithInt chooseEvent;

    private int currentIndex = -1;

    public void setChoosedTab(int pIndex, bool pForce)
    {
        if (pIndex == currentIndex && !pForce)
        {
            return;
        }
        currentIndex = pIndex;
        if (chooseEvent != null)
        {
            chooseEvent(pIndex);
        }
    }

    private void chooseTab(GameObject pTab)
    {
        setChoosedTab(System.Array.IndexOf(tabs, pTab), false);
    }
}
