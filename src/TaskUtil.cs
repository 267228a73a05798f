/*
 * Runs an action after a delay on a lazily created MonoBehaviour. Execute starts a coroutine
 * wrapped by RadicalRoutine.Run. That coroutine waits either in scaled game time or through
 * WaitForRealtimeSeconds, then invokes the action if it is not null.
 */
using DORVARA;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskUtil : MonoBehaviour
{

	private static TaskUtil instance;

	public static TaskUtil Instance
	{
		get
		{
			// Unity's null check also treats a destroyed component as null, so the next access
			// builds a new "_TaskUtil" object in that case.
			if (instance == null)
			{
				GameObject obj = new GameObject("_TaskUtil");
				instance = obj.AddComponent<TaskUtil>();
			}
			return instance;
		}
	}

    public void Execute(Action action, float delay, bool isRealTime = false)
    {
        StartCoroutine(RadicalRoutine.Run(DoAction(action, delay, isRealTime)));
    }

	IEnumerator DoAction(Action action, float delay, bool isRealTime)
	{
        if (isRealTime)
        {
            yield return new WaitForRealtimeSeconds(delay);
        }
        else
        {
            // WaitForSeconds follows Time.timeScale, so a timeScale of 0 stalls this branch; pass
            // isRealTime to avoid that.
            yield return new WaitForSeconds(delay);
        }
		if (action != null)
		{
			action();
		}
	}
}
