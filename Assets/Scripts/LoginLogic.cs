/*
 * Base for the login flows: keeps the ServerUI given to startLogin, copies the typed name into the
 * username, and saves the typed credentials to PlayerPrefs.
 */
using UnityEngine;

public class LoginLogic : MonoBehaviour
{
	public const string SavedUsernameKey = "SavedUsername";
	public const string SavedPasswordKey = "SavedPassword";

	public ServerUI serverUI;

	/// <summary>
	/// Subclasses call this first so serverUI is set before they use it.
	/// </summary>
	public virtual void startLogin(ServerUI pServerUI)
	{
		serverUI = pServerUI;
	}

	public virtual void startEnterWithServerOK()
	{
	}

	public virtual void startEnterWithServerNotOK()
	{
	}

	public virtual void requestCertification()
	{
	}

	public void Regid()
	{
		GameData.singleTon().username = GameData.singleTon()._inputusername;
	}

	/// <summary>
	/// Written under the same keys LoginLogicForSelf.startLogin reads back; Save writes PlayerPrefs
	/// out at once.
	/// </summary>
	public void Saveuserdata()
	{
		PlayerPrefs.SetString(SavedUsernameKey, GameData.singleTon()._inputusername);
		PlayerPrefs.SetString(SavedPasswordKey, GameData.singleTon()._inputpassword);
		PlayerPrefs.Save();
	}
}
