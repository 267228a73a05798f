/*
 * Holds the display state for one timed buff icon: its item, purchase flag, remaining and total
 * countdown, and the sprite and label components found on the given object.
 */
using UnityEngine;

public class BufferInfo
{
    public BufferInfo(string iid, bool isBuy, long totalTime, long time, GameObject buffer, string name, string grayName)
    {
        this.ItemId = iid;
        // The constructor takes totalTime before time, and it is time that becomes CutdownTime.
        this.CutdownTime = time;
        this.TotalCutdownTime = totalTime;
        this.BufferObj = buffer;
        this.IsBuy = isBuy;

        // buffer must not be null. The sprite is read from the object itself, and the label from
        // the object or its children.
        this.UiSprite = buffer.transform.GetComponent<UISprite>();
        this.textLabel = buffer.transform.GetComponentInChildren<UILabel>();

        this.SpriteName = name;
        this.SpriteGrayName = grayName;
    }

    public string ItemId { get; set; }

    public bool IsBuy { get; set; }

    public long CutdownTime { get; set; }

    public long TotalCutdownTime { get; set; }

    public GameObject BufferObj { get; set; }

    public UISprite UiSprite { get; set; }

    public UILabel textLabel { get; set; }

    public string SpriteName { get; set; }

    public string SpriteGrayName { get; set; }
}
