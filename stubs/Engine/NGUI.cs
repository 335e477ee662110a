// Stand-in for NGUI's widgets and Localization, and for FingerGestures: plain components that
// hold what the game sets; no rendering. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Color effectColor = Color.black;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
}

public class UIInput : MonoBehaviour
{
    public string text = string.Empty;
}

public class UITable : MonoBehaviour
{
    /// <summary>
    /// Does nothing here, unlike NGUI, whose Reposition lays the table's children out in rows and
    /// columns again.
    /// </summary>
    public void Reposition() { }
}

/// <summary>A click sends functionName to target (this object when unset), as the prefab wired it.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled && gameObject.activeInHierarchy && !string.IsNullOrEmpty(functionName)) (target ?? gameObject).SendMessage(functionName, gameObject);
    }
}

public class UIImageButton : MonoBehaviour
{
    public string normalSprite;
    public string hoverSprite;

    public void setImageName(string pNormal, string pHover)
    {
        normalSprite = pNormal;
        hoverSprite = pHover;
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    /// <summary>Scrolls back to the start.</summary>
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class TweenScale : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>
    /// Here this only parents the new object. NGUI's AddChild also zeroes the child's local
    /// position and rotation, gives it unit scale and copies the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject pParent)
    {
        GameObject tChild = new GameObject("GameObject");
        tChild.transform.parent = pParent.transform;
        return tChild;
    }

    public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
    {
        // The prefab copy keeps its instantiated rotation and layer here, whereas NGUI resets the
        // local rotation and copies the parent's layer.
        GameObject tChild = (GameObject)UnityEngine.Object.Instantiate(pPrefab);
        tChild.transform.parent = pParent.transform;
        tChild.transform.localPosition = Vector3.zero;
        tChild.transform.localScale = Vector3.one;
        return tChild;
    }
}

/// <summary>The game's language file: Resources/&lt;language&gt;.txt, `key = value` lines.</summary>
public class Localization
{
    static Localization mInstance;
    public static string language = "Chinese";
    readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Localization();
                TextAsset tFile = Resources.Load(language) as TextAsset;
                foreach (string tLine in tFile == null ? new string[0] : tFile.text.Split('\n'))
                {
                    int tAt = tLine.IndexOf('=');
                    if (tAt > 0 && !tLine.StartsWith("//")) mInstance.values[tLine.Substring(0, tAt).Trim()] = tLine.Substring(tAt + 1).Trim().Replace("\\n", "\n");
                }
            }
            return mInstance;
        }
    }

    public string Get(string pKey)
    {
        return values.TryGetValue(pKey, out string tValue) ? tValue : pKey;
    }
}

public static class FingerGestures
{
    public enum SwipeDirection { Right, Left, Up, Down }
    public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);
    public static event SwipeEventHandler OnSwipe;

    /// <summary>Host-only: a finger swipe.</summary>
    public static void swipe(SwipeDirection pDirection)
    {
        if (OnSwipe != null) OnSwipe(Vector2.zero, pDirection, 1f);
    }
}
