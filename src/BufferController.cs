/*
 * Shows the countdown state of three bought item buffs as sprites. Init reads item ids and time
 * limits through ItemConfigSwitchPlatform and ItemStatusMannager and builds one BufferInfo per
 * slot. Update then calls ShowCutdownText at most once per whole unit of CUP time, passing the
 * elapsed time. That method swaps each sprite between its normal and gray name and shrinks its
 * "Rand" fill. Per-frame work runs only after Init succeeds, which needs Buffer to hold the slot
 * objects.
 */
using UnityEngine;

public class BufferController : MonoBehaviour
{
    public GameObject[] Buffer;

    private BufferInfo[] _bufferInfos;
    /// <summary>
    /// Time of the last redraw, 0 until the first one; ShowCutdownText uses it to choose between
    /// subtracting the elapsed time and counting down by one.
    /// </summary>
    private long _prevCUPTime;

    private long _giftPackCutdown;
    private bool _isInitSuccess;

    private ItemStatusMannager _ism { get { return ItemStatusMannager.Instance; } }
    private ItemConfigSwitchPlatform _icsp { get { return ItemConfigSwitchPlatform.Instance; } }

    void Start()
    {
        Init();
    }

    void Update()
    {
        long cupTime = DORVARA.DORVARAAbsoluteTime.Instance.CurrentCUPTime();

        // While _prevCUPTime is still 0, passTime equals the whole clock value, so the first
        // redraw happens immediately.
        long passTime = cupTime - _prevCUPTime;

        if (_isInitSuccess && passTime >= 1)
        {
            ShowCutdownText(passTime);
            _prevCUPTime = cupTime;
        }
    }

    private void Init()
    {
        var ids = _icsp.ItemIds;

        _giftPackCutdown = _ism.GetItemExpireTime(ids.ItemId5);

        // With no slot objects there is nothing to draw, and Update stays idle for the life of the
        // component.
        if (Buffer.Length <= 0)
        {
            _isInitSuccess = false;
            return;
        }
        _isInitSuccess = true;

        var itemInfoCache = _ism.ItemInfoCache;
        // The slots are fixed at three, so Buffer needs at least three elements for the indexing
        // below.
        _bufferInfos = new BufferInfo[3];

        _bufferInfos[0] = new BufferInfo(ids.ItemId1, _ism.IsBuyRangeMinish, GetAstrictTime(ids.ItemId1), InitCutdown(ids.ItemId1), Buffer[0], "Buffer1", "Buffer_gray_1");
        _bufferInfos[1] = new BufferInfo(ids.ItemId2, _ism.IsBuyAddTwoLife, GetAstrictTime(ids.ItemId2), InitCutdown(ids.ItemId2), Buffer[1], "Buffer2", "Buffer_gray_2");
        _bufferInfos[2] = new BufferInfo(ids.ItemId3, _ism.IsBuyComboContinuous, GetAstrictTime(ids.ItemId3), InitCutdown(ids.ItemId3), Buffer[2], "Buffer3", "Buffer_gray_3");

    }

    /// <summary>
    /// Returns -1 when the item has no cached info or no positive expire time; otherwise it returns
    /// the limit minus the expire time, e.g. AstrictTime 600 and expire time 150 give 450.
    /// </summary>
    private long InitCutdown(string ItemId)
    {
        long currentTime = -1;

        if (_ism.ItemInfoCache.ContainsKey(ItemId))
        {
			long cuptime = 0L;
            cuptime = ItemStatusMannager.Instance.GetItemExpireTime(ItemId);
			
            var info = _ism.ItemInfoCache[ItemId];
			if(cuptime > 0)
			currentTime = info.AstrictTime - cuptime;
        }
        return currentTime;
    }

    private int GetAstrictTime(string itemId)
    {
        // Indexes the cache directly, so an id missing from ItemInfoCache throws here, whereas
        // InitCutdown checks for the key first.
        var info = _ism.ItemInfoCache[itemId];
        return info.AstrictTime;
    }

    private void ShowCutdownText(long passTime)
    {
        if (_bufferInfos.Length > 0)
        foreach (var bufferInfo in _bufferInfos)
        {

            var bufferSprite = bufferInfo.BufferObj.transform.GetComponent<UISprite>();
            var cutdownTransform = bufferInfo.BufferObj.transform.FindChild("Rand");

            if (bufferInfo.IsBuy)
            {
               
                bufferSprite.spriteName = bufferInfo.SpriteName;
                //如果买了礼包:只显示可用
                if (_ism.IsBuyAddGiftPacks)
                {
                    cutdownTransform.gameObject.SetActive(false);
                }
                else
                {
                    var randSprite = cutdownTransform.GetComponent<UISprite>();
                    // The fill is the remaining fraction, e.g. 450 left of 600 sets the ring to
                    // 0.75.
                    randSprite.fillAmount = (float)bufferInfo.CutdownTime / (float)bufferInfo.TotalCutdownTime;

                    if (bufferInfo.CutdownTime <= 0)
                    {
                        //变灰
                        bufferSprite.spriteName = bufferInfo.SpriteGrayName;
                    }
                    else
                    {
                        // After the first redraw the real elapsed time is subtracted; the very
                        // first redraw takes off only one unit.
                        if (_prevCUPTime > 0)
                        {
                            bufferInfo.CutdownTime -= passTime;
                        }
                        else
                        {
                            bufferInfo.CutdownTime--;
                        }
                    }
                }


            }
            else
            {
                // Items that are not bought stay gray and show no countdown overlay.
                bufferSprite.spriteName = bufferInfo.SpriteGrayName;
                cutdownTransform.gameObject.SetActive(false);
            }
        }
    }

}
