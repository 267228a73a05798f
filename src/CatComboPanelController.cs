/*
 * Counts consecutive combos and displays them. A combo that arrives while the progress bar is
 * running increments the count; otherwise the count restarts at 1 as a first show. ShowCombo gets
 * the bonus score for that count from ScoreCounter and shows the tip. It also updates the bar,
 * restoring it unless told not to, and spawns a particle that flies from atPosition to the target.
 * The caller's callback receives the combo level once the particle controller reports completion.
 */
using UnityEngine;

public class CatComboPanelController : MonoBehaviour
{

    public int comboCount = 0;

    public GameObject comboStarPrefab;

    public GameObject comboStarCollectParticlePrefab;

    public ComboProgressBarController comboProgressBar;

	public ComboTips comboTips;
	

    public void ShowCombo(ScoreCounter scoreCounter, Vector3 atPosition,GameObject toTarget, System.Action<int> callback = null, bool restoreProgress = true)
    {
		
		bool isFirstShow = false;
		
		
		if (comboProgressBar.IsOnProgress())
        {
			comboCount += 1;
		}
		else 
		{
			comboCount = 1;
			isFirstShow = true;
		}
		
		
    	// The level is copied into a local so the callback reports this combo's level even if
    	// comboCount changes before the particles finish.
    	int comboLevel = comboCount;
		
		
		
		
		int score = scoreCounter.GetAdditionScore(comboCount);
		
		// 粒子开始收集
		Comboed(comboCount, score, isFirstShow, restoreProgress, ()=> {
		
			if (callback != null)
			{
				callback.Invoke(comboLevel);
			}
			
		}, atPosition, toTarget);
		
    }

    #region Public MVC
    // 显示combo时调用
    private void Comboed(int comboCount, int additionScore, bool isFirstShow, bool restoreProgress, System.Action callback, Vector3 atPosition, GameObject toObject)
    {
        ShowComboEffect(comboCount, additionScore);

        // 控制progressbar
        comboProgressBar.SetComboCount(comboCount);

        // 外部会判断是否需要还原
        if (restoreProgress)
        {
            RestoreProgressBar(isFirstShow);
        }

        // 进行粒子收集, 调用callback
        GameObject particleObj = Instantiate(comboStarCollectParticlePrefab) as GameObject;
        particleObj.transform.position = atPosition;
        ParticleCollectController controller = particleObj.GetComponent<ParticleCollectController>();
		controller.ShowParticleAndCollect(atPosition, toObject, callback);
    }
    
    #endregion

    #region UpdateLogic

    private void ShowComboEffect(int comboCount, int additionScore)
    {
        // showEffect
        comboTips.Show(comboCount, additionScore);
    }

    // 为了判断是否需要动画
    public bool IsInComboProgress()
    {
        return comboProgressBar.IsOnProgress();
    }

    public int GetComboCount()
    {
        return comboCount;
    }

    // 取消连击, 非落地失败的情况下, 才能取消, 这个逻辑比较滞后
    public void CancelCombo()
    {
        // Ending the bar means the next ShowCombo sees no progress and restarts the count at 1.
        comboProgressBar.FinishProgressImmediately();
    }

    // 恢复连击进度条
    private void RestoreProgressBar(bool isFirstShow)
    {
        // The first combo of a streak opens the bar, and each later combo refills it.
        if (isFirstShow)
        {
            comboProgressBar.FirstShow();
        }
        else
        {
            comboProgressBar.ResetBar();
        }
    }
    #endregion UpdateLogic
}
