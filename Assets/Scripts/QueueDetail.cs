/*
 * Fills the queue panel's two labels from the certification data stored in GameData, inserting the
 * queue position and waiting seconds into localized format strings.
 */
using UnityEngine;

public class QueueDetail : MonoBehaviour {

	public UILabel labelPosition;
	public UILabel labelWaitTime;

	public TimerCounter timeCounter;

	void Start () 
	{
	
	}
	public void configQueueDetail()
	{

		ServerCertificationData tData = GameData.singleTon().serverCertificationData;

		labelPosition.text = string.Format(Localization.instance.Get("Login_QueuePosition"),tData.position);
		labelWaitTime.text = string.Format(Localization.instance.Get("Login_QueueWaitTime"),tData.waitSeconds);

	}
	private void countTime(long pMS)
	{
	}
}
