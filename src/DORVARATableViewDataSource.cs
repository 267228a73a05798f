using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rows of a DORVARATableViewController. The base keeps whatever list SetData is given;
/// subclasses may keep their own typed list instead.
/// </summary>
public class DORVARATableViewDataSource : MonoBehaviour
{
    private List<object> data;

    public virtual int DataCount(GameObject tableView)
    {
        return data == null ? 0 : data.Count;
    }

    protected virtual object DataAtIndex(int index)
    {
        return data[index];
    }

    /// <summary>
    /// The row at an index, for the table view.
    /// </summary>
    public object ObjectAtIndex(int index)
    {
        return DataAtIndex(index);
    }

    /// <summary>
    /// Replaces all rows.
    /// </summary>
    public virtual void SetData<T>(List<T> list)
    {
        data = new List<object>();
        foreach (T item in list)
        {
            data.Add(item);
        }
    }
}
