/*
 * Sets the object's shared material to a fixed render queue, in edit mode as well. With
 * runOnlyOnce set, it disables itself after the first play-mode update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FrontRenderController : MonoBehaviour
{
    public bool runOnlyOnce;
	public int renderQueue = 3200;
	
	void Start ()
	{
		Update();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (renderer != null && renderer.sharedMaterial != null)
		    renderer.sharedMaterial.renderQueue = renderQueue;
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
	}
}
