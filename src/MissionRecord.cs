/*
 * Data holder for a mission result. It pairs best and current values for record, combo and height
 * with a message, a star count and a picture name. The constructor sets the strings to empty and
 * the numbers to zero, so a new record never holds null text. The properties read and write their
 * fields directly, with no range checks.
 */
using UnityEngine;

public class MissionRecord{

    public MissionRecord()
    {
        message = string.Empty;
        starNumber = 0;
        picName = string.Empty;
        bestRecord = 0;
        currentRecord = 0;
        maxCombo = 0;
        currentCombo = 0;
        this.BestHeight = 0;
        this.CurrentHeight = 0;
    }
	private string message;

    public string Message
    {
        get { return message; }
        set { message = value; }
    }


    private int starNumber;

    public int StarNumber
    {
        get { return starNumber; }
        set { starNumber = value; }
    }


    private string picName;

    public string PicName
    {
        get { return picName; }
        set { picName = value; }
    }

    private int bestRecord;

    public int BestRecord
    {
        get { return bestRecord; }
        set { bestRecord = value; }
    }

    private int currentRecord;

    public int CurrentRecord
    {
        get { return currentRecord; }
        set { currentRecord = value; }
    }

    private int currentCombo;

    public int CurrentCombo
    {
        get { return currentCombo; }
        set { currentCombo = value; }
    }

    private int maxCombo;

    public int MaxCombo
    {
        get { return maxCombo; }
        set { maxCombo = value; }
    }

    public float BestHeight { get; set; }
    public float CurrentHeight { get; set; }
}
