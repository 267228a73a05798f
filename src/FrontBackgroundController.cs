/*
 * Stores a front piece's height for FrontBackgroundGenerator to stack pieces.
 */
using UnityEngine;

public class FrontBackgroundController : MonoBehaviour {
	
	public float BackgroundHeight;
}
