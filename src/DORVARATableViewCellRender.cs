using UnityEngine;

/// <summary>
/// One cell of a DORVARATableViewController, on the cell prefab. Subclasses show a row's data.
/// </summary>
public abstract class DORVARATableViewCellRender : MonoBehaviour
{
    public abstract void RenderWithData(object data, int index);
}
