/*
 * Provides a shared hit flash that tints the target's SpriteRenderer red over 0.2 s and back.
 */
using UnityEngine;
using DG.Tweening;

public class CommonEffect {
	/**
	 * 攻撃を受けたときの共通エフェクト
	 */
	public void BattleDamege(GameObject targetGameObject) {
		targetGameObject.GetComponent<SpriteRenderer>().DOColor(Color.red, 0.2f).SetEase(Ease.InCubic).SetLoops(2, LoopType.Yoyo);
	}
}
