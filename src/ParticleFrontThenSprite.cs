/*
 * Moves this object's particle renderer onto the CatEffect sorting layer once, at Start.
 */
using UnityEngine;

/// <summary>
/// 粒子设为默认层的上一层
/// </summary>
public class ParticleFrontThenSprite : MonoBehaviour {

	void Start () {
		this.particleSystem.renderer.sortingLayerName = "CatEffect";
	}
}
