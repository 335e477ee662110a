using UnityEngine;

public class TipErrorView : BaseView
{
    public UILabel labelMessage;
}
