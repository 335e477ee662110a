/*
 * Uses the self login flow unchanged, adding nothing of its own.
 */
using UnityEngine;

public class LoginLogicForAppStore : LoginLogicForSelf
{
}
