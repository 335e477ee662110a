using UnityEngine;

/// <summary>A screen or pop-up; closing it raises closeEvent, then destroys it.</summary>
public class BaseView : MonoBehaviour
{
    public event EventWithNoArgs closeEvent;

    public virtual void initView()
    {
    }

    public virtual void closeView()
    {
        if (closeEvent != null)
        {
            closeEvent();
        }
        Destroy(gameObject);
    }
}
