/*
 * Shows the new-record panel and fills its current record, combo and best record labels from a
 * MissionRecord. GoBack and Retry pass through to GameLogicManager.
 */
using UnityEngine;

public class NewRecordPanelContorller : MonoBehaviour
{
	public UILabel CurrentRecordLabel;
	public UILabel BestRecordLabel;
	public UILabel CurrentComboLabel;

	public void GoBack ()
	{
		GameLogicManager.Instance.GoBack (); 
	}

	public void ShareToWX ()
	{
	}

	public void Retry ()
	{
		GameLogicManager.Instance.ReTry ();
	}

	public void Show (MissionRecord record)
	{
		// Activated before the labels are filled, so the panel is visible even if a label
		// assignment fails.
		gameObject.SetActive (true);

		CurrentRecordLabel.text = record.CurrentRecord.ToString ();
		CurrentComboLabel.text = record.CurrentCombo.ToString ();
		BestRecordLabel.text = record.BestRecord.ToString ();
	}
}
