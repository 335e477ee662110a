/*
 * Reply holding what a mail gave, in the shape ObtainItemMessage.showObtainItem takes.
 */
using UnityEngine;

public class MailGetItemData
{
    public ObtainItemMessage message;
}
