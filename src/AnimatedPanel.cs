/*
 * Shows and hides a panel by playing its child UITweener animations forward, then in reverse, and
 * deactivates the object once the reverse should be done. InitAnims collects only one-shot tweens,
 * records their original durations and the longest duration plus delay. Hide uses that longest
 * time to schedule deactivation and the hide-complete event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnimatedPanel : ShowableWindow {

	private float _animTime;
	private UITweener[] _anims;
	private float[] _durationArr;
	public event Action OnHideCompleteEvent;
	private static float BACKWORDS_ANIM_MULT = 0.65f;

	void Start()
	{
		InitAnims();
		gameObject.SetActive(false);
	}

	public override void Show ()
	{
		// if its not set to active we cant start TweenPosition animomation. basicly until it is set to active the script wil NEVER start.
		gameObject.SetActive(true);
		if (_anims == null) InitAnims();
		PlayAnimsForword();
	}

	public override void Hide ()
	{
		PlayAnimBackwords();
		// Deactivation waits for the longest tween time scaled by the same factor, e.g. duration
		// 0.5 plus delay 0.3 gives 0.8 × 0.65 = 0.52 s.
		LeanTween.delayedCall(gameObject,_animTime*BACKWORDS_ANIM_MULT,OnHideAnimComplete);
	}
	
	private void OnHideAnimComplete()
	{
		gameObject.SetActive(false);
		if (OnHideCompleteEvent != null) OnHideCompleteEvent();
	}

	private void PlayAnimsForword()
	{
		for (int i = 0; i < _anims.Length; i++) 
		{
			_anims[i].enabled = false;
			// Restores the recorded original duration, undoing the shortening applied by the last
			// reverse.
			_anims[i].duration = _durationArr[i];
			_anims[i].PlayForward();
		}
	}
	private void PlayAnimBackwords()
	{
		if (_anims == null) InitAnims();
		for (int i = 0; i < _anims.Length; i++) 
		{
			// Reverse runs at 0.65 of the current duration, e.g. a 1 s tween reverses in 0.65 s.
			_anims[i].duration = _anims[i].duration*BACKWORDS_ANIM_MULT;
			_anims[i].PlayReverse();
		}
	}

	private void InitAnims()
	{
		UITweener[] anims = gameObject.GetComponentsInChildren<UITweener> ();
		List<UITweener> validAnims = new List<UITweener>();
		for (int i = 0 ; i < anims.Length; i++)
		{
			// Looping and ping-pong tweens are skipped and never driven by the panel.
			if(anims[i].style != UITweener.Style.Once)
			{
				continue;
			}
			anims[i].ResetToBeginning();
			anims[i].enabled = false;
			float animTime = anims[i].duration+anims[i].delay;
			if (animTime > _animTime) _animTime = animTime;
			validAnims.Add(anims[i]);
		}
		_anims = validAnims.ToArray();

		_durationArr = new float[_anims.Length];
		for (int i =0 ; i < _anims.Length; i++)
		{
			_durationArr[i] = _anims[i].duration;
		}
	}
}
