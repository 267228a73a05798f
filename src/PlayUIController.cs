/*
 * Passes gameplay state to HUD objects. Health maps to one of four HealthPointsController calls,
 * target and height go to TargetBoardController, and mission results activate the success, fail or
 * new-record panel, the last one filled through NewRecordPanelContorller.Show.
 */
using UnityEngine;

public class PlayUIController : MonoBehaviour
{
	public GameObject HPContainer;
	public GameObject TargetContainer;
	public GameObject SuccessPanel;
	public GameObject FailPanel;
	public GameObject NewRecordPanel;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ShowHealthPoints (int points)
	{
		HealthPointsController hp = HPContainer.GetComponent<HealthPointsController> ();
		// Only 0 to 3 are handled; any other value leaves the health display unchanged.
		switch (points) {
		case 0:
			hp.EmptyHealthPoints ();
			break;
		case 1:
			hp.LeftOneHealthPoint ();
			break;
		case 2:
			hp.LeftTwoHealthPoints ();
			break;
		case 3:
			hp.FullFillHealthPoints ();
			break;
		default:
			break;
		}
	}

	public void ShowTarget (int target)
	{
		TargetBoardController tb = TargetContainer.GetComponent<TargetBoardController> ();
		tb.ShowTarget (target);
	}

	public void ShowCurrentHeight (int height)
	{
		TargetBoardController tb = TargetContainer.GetComponent<TargetBoardController> ();
		tb.ShowCurrentHeight (height);
	}

	/// <summary>
	/// Only activates the panel and looks up its controller; the record is not read here.
	/// </summary>
	public void ShowSuccessPanel (MissionRecord record)
	{
		SuccessPanel.SetActive (true);
		SuccessPanelController sc = SuccessPanel.GetComponent<SuccessPanelController> ();
	}
	
	public void ShowFailPanel ()
	{
		FailPanel.SetActive (true);

	}

	public void ShowNewRecordPanel (MissionRecord record)
	{
		NewRecordPanel.SetActive (true);
		NewRecordPanelContorller nc = NewRecordPanel.GetComponent<NewRecordPanelContorller> ();
		nc.Show (record);
	}
}
