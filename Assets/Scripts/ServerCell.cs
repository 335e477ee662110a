/*
 * Configures one row of the server list, colouring the name and status label by the server's type
 * code, enabling its button only for accessible servers, and reporting the row's index through
 * chooseEvent.
 */
using UnityEngine;

public class ServerCell : OWTableViewCell {

	public UILabel labelName;
	public UILabel labelType;
	
	public UIButtonMessage chooseButton;

	private bool enabled;
	
	public event EventWithInt chooseEvent;
	
	public void configServerCell(GameServer pServer)
	{
		labelName.text = pServer.servername;
		Color tCol = Color.grey;

		labelType.text = Localization.instance.Get("ServerType_Repair");

		// Types 1, 2 and 3 map to normal/yellow, full/red and recommended/green; any other value
		// keeps the grey repair label set above.
		if(pServer.type == 1)
		{
			tCol = Color.yellow;
			labelType.text = Localization.instance.Get("ServerType_Normal");
		}
		if(pServer.type == 2)
		{
			tCol = Color.red;
			labelType.text = Localization.instance.Get("ServerType_Full");
		}
		if(pServer.type == 3)
		{
			tCol = Color.green;
			labelType.text = Localization.instance.Get("ServerType_Recommend");
		}
		labelName.color = tCol;
		labelType.color = tCol;

		chooseButton.enabled = pServer.accessible;

	}

	private void choose()
	{
		// The null check covers a cell with no subscriber; mIndex is the row index the event
		// passes on.
		if(chooseEvent != null)
			chooseEvent(mIndex);
	}
}
