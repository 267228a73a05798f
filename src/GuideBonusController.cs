/*
 * Bonus guide overlay that appears only until it has been closed once, with the global
 * IsBonusGuide flag recording this. A mask collider blocks input for the first half second, timed
 * with unscaled or real time rather than Time.timeScale, and is then disabled.
 */
using UnityEngine;

public class GuideBonusController : MonoBehaviour {

    public BoxCollider MaskBoxCollder;

    private bool _isGuideBonus
    {
        get {
            return GlobalGameManager.Instance.IsBonusGuide;
        }
    }

    private float _waitTime = 0.0f;
    private float _prevTime;
    private float _interval = 0.5f;
    private bool _isShowCollder = true;
    void Start() {
        _prevTime = Time.unscaledTime;
    }

    void Update() {
        if (_waitTime < _interval)
        {
            // The wait time grows by the real time that has passed since the previous frame, and
            // it stops growing once it reaches _interval.
            _waitTime += RealTime.time - _prevTime;
            _prevTime = RealTime.time;
        }

        // _isShowCollder makes the collider switch off only once.
        if (_isShowCollder && _waitTime >= _interval)
        {
            MaskBoxCollder.enabled = false;
            _isShowCollder = false;
        }
    }

    public void Show()
    {
        if (_isGuideBonus == false)
            this.gameObject.SetActive(true);
    }

    public void Close() {
        if (_isGuideBonus == false) {
            GlobalGameManager.Instance.IsBonusGuide = true;
        }

        this.gameObject.SetActive(false);
    }
}
