/*
 * Activates the objects in Objs one per frame from a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class ObjectLoadController : MonoBehaviour
{
	public GameObject[] Objs;

	void Start ()
	{
		StartCoroutine (loadObject ());
	}

	void Update ()
	{
	}

	IEnumerator loadObject ()
	{
		foreach (GameObject obj in Objs) {
			obj.SetActive (true);
			yield return 0;
		}
		yield return 0;
	}
}
