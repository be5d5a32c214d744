/*
 * Lottery result panel built on the shop LotteryPanel: showing it draws an item at once, turns on
 * the highlight particles and, after m_AnimationDuration seconds, reveals the item through the
 * base ShowItem.
 */
using UnityEngine;
using IxlaTorGame.Tools.Shop;
using IxlaTorGame.Tools.Shop.View;

#region 抽奖展示面板
public class LTLotteryPanel : IxlaTorGame.Tools.Shop.View.LotteryPanel {
	public Transform m_ParticleLottery;
	public Transform m_ParticleNew;

	protected override void OnShow() {
		base.OnShow();
		BeginLottery();
	}

	/// <summary>
	/// 开始转动的入口
	/// </summary>
	protected override void BeginLottery() {
		//先进行抽奖，确定抽到的是什么道具
		mNewItem = Shop.Inst.Lottery(out mIsNewUnlocked);
		//启动滚空计时器
		Invoke("ShowItem", m_AnimationDuration);
		//先更新显示为最大；刷新动画等
		ShowAnimation();
	}

	/// <summary>
	/// 展现动画采集
	/// </summary>
	protected override void ShowAnimation() {
		//播放动画或者音乐;
		MusicControl.GetInstance().PlayNewCharactor();
		//播放高光
		m_ParticleLottery.gameObject.SetActive(true);
		// Shop.Inst.Lottery fills mIsNewUnlocked in BeginLottery before this runs, so the extra
		// particle plays only for a newly unlocked item.
		if(mIsNewUnlocked) {
			//播放新道具
			m_ParticleNew.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 展示抽奖的结果
	/// </summary>
	protected override void ShowItem(){
		base.ShowItem();
	}

	/// <summary>
	/// 清空显示效果
	/// </summary>
	protected override void ClearUI() {
		base.ClearUI();
		m_ParticleLottery.gameObject.SetActive(false);
		m_ParticleNew.gameObject.SetActive(false);
	}
}
#endregion
