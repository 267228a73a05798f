using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list view: Reload makes one cell from cellPrefab per row of the data source, under the grid
/// (or under this object when there is none), and has each cell render its row.
/// </summary>
public class DORVARATableViewController : MonoBehaviour
{
    public DORVARATableViewDataSource dataSource;

    public GameObject cellPrefab;

    public UIGrid grid;

    /// <summary>
    /// While true, the table reloads itself one frame after Start; clear it to reload only when
    /// told to.
    /// </summary>
    public bool IsInStartDelayReload = true;

    private List<GameObject> cells = new List<GameObject>();

    void Start()
    {
        if (IsInStartDelayReload)
        {
            StartCoroutine(DelayReload());
        }
    }

    IEnumerator DelayReload()
    {
        // One frame gives the data source time to get its rows.
        yield return null;
        if (IsInStartDelayReload)
        {
            Reload();
        }
    }

    public void Reload()
    {
        // Old cells are hidden at once, so the grid leaves them out before they are destroyed.
        foreach (GameObject cell in cells)
        {
            cell.SetActive(false);
            Destroy(cell);
        }
        cells.Clear();

        if (dataSource == null)
        {
            Debug.LogWarning("table view has no data source");
            return;
        }

        GameObject parent = grid != null ? grid.gameObject : gameObject;
        int count = dataSource.DataCount(gameObject);
        for (int i = 0; i < count; i++)
        {
            GameObject cell = NGUITools.AddChild(parent, cellPrefab);
            // Named by index, so a grid sorted by name keeps the rows in order.
            cell.name = i.ToString("D3");
            cells.Add(cell);
            DORVARATableViewCellRender render = cell.GetComponent<DORVARATableViewCellRender>();
            if (render != null)
            {
                render.RenderWithData(dataSource.ObjectAtIndex(i), i);
            }
        }

        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
