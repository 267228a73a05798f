/*
 * Table data source for ad missions. SetData copies any list into a new AdMission list, and
 * DataCount returns zero until data has been set.
 */
using System.Collections.Generic;
using DORVARA;
using DORVARA.AdSDK;
using UnityEngine;


public class DORVARAAdsDataSource:DORVARATableViewDataSource
{
    private List<AdMission> dataList;
	
	public void Awake()
	{
	}

	public override int DataCount (GameObject tableView)
	{
		if(dataList == null)
			return 0;
		else
			return dataList.Count;
	}

	protected override object DataAtIndex (int index)
	{
		return dataList[index];
	}

	public override void SetData<T>(List<T> data)
	{
        dataList = new List<AdMission>();
        foreach(var it in data)
        {
            // An item that is not an AdMission is stored as null but still counts toward
            // DataCount.
            dataList.Add(it as AdMission);
        }
	}
}
