/*
 * A data component that holds a background's height and parallax amount for other scripts to read.
 */
using UnityEngine;

public class BackgroundController: MonoBehaviour
{
    public float BgHeight;

	// 固定远近背景不一样的移动量
    public float ParallaxMoveDestiantion;
}
