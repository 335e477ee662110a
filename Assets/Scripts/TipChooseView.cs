/*
 * Fills a question dialog's labels; on sure it raises sureEvent and then closes.
 */
using UnityEngine;

/// <summary>A question with sure and cancel; cancel is the closeView message.</summary>
public class TipChooseView : BaseView
{
    public UILabel labelTitle;
    public UILabel labelSure;
    public UILabel labelCancel;

    public event EventWithNoArgs sureEvent;

    public void initTipChooseView(string pTitle, string pSure, string pCancel)
    {
        base.initView();
        labelTitle.text = pTitle;
        // An empty string keeps the label's existing text rather than blanking it.
        if (pSure != string.Empty) labelSure.text = pSure;
        if (pCancel != string.Empty) labelCancel.text = pCancel;
    }

    private void sure()
    {
        if (sureEvent != null)
        {
            sureEvent();
        }
        // Closing comes after the event, so handlers run while the view is still open.
        closeView();
    }
}
