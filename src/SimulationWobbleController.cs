/*
 * Swings this object about wobbleAnchor like a pendulum, using the inherited wobbleSpeed and
 * wobbleAmplitude. Each frame it clears the rotation, moves the object straight above the anchor
 * at its current distance, and then rotates it around the anchor by a sine of the elapsed time.
 * AttachCat only collects cats into a list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimulationWobbleController: CatsWobbleController {
  
  private Transform tr;

  private IList<GameObject> catObjList;

  private float totalDelta = 0;

  public GameObject wobbleAnchor;

  private float wobbleTimer = 0.0f;

  // Use this for initialization
  void Start () {
    tr = transform;
  }

  // Update is called once per frame
  void Update () {

    if(tr == null) {
      tr = transform;
    }

    // wobbleAnchor is set in the scene, like the anchors of SimpleCatsWobbleController.
    Transform anchorTr = wobbleAnchor.transform;
    float amplitude = Mathf.Sin(wobbleTimer*wobbleSpeed)*wobbleAmplitude;
    // The distance is measured before repositioning. RotateAround keeps it unchanged, so the
    // radius stays fixed from frame to frame.
    float distance = Vector3.Distance(tr.position, anchorTr.position);

    // Resetting to upright each frame means the angle comes only from the current sine, and
    // earlier rotations do not add up.
    tr.rotation = Quaternion.identity;
    tr.position = new Vector3(anchorTr.position.x, anchorTr.position.y + distance, 0);
    Debug.Log("rotate: " + amplitude);
    // Rotating about Vector3.back makes a positive amplitude turn clockwise when viewed along +z.
    tr.RotateAround(wobbleAnchor.transform.position, Vector3.back, amplitude);

    wobbleTimer += Time.deltaTime;
  }

  private float GetCurrentWobbleAmplitude() {
    return wobbleAmplitude;
  }

  public float GetCurrentWobbleSpeed() {
    return wobbleSpeed;
  }

  public override void AttachCat(GameObject catObj) {
    if(catObjList == null) {
      catObjList = new List<GameObject>();
    }
    catObjList.Add(catObj);
  }
}
