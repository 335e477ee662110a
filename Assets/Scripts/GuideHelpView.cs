using UnityEngine;

/// <summary>
/// Shows one help text per tab; tab index N reads texts[N], so the array needs an entry for every
/// tab.
/// </summary>
public class GuideHelpView : MonoBehaviour
{
    public TabView tabView;

    public UIDraggablePanel panel;

    public UILabel label;

    public TextAsset[] texts;

	// Use this for initialization
	void Start () {
        tabView.chooseEvent += ChooseTab;
        tabView.setChoosedTab(0, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void ChooseTab(int index)
    {
        label.text = texts[index].text;
        // Text length changes per tab, so the scroll is reset to the top each time.
        panel.ResetPosition();
    }
}
