/*
 * Plays a sprite animation on the attached Image, swapping frames in Update at FPS frames per
 * second, forward or backward. LoopTime sets how many passes run, and -1 means endless. A finished
 * run stops, fires m_EventTrigger and the one-shot end callback, then resets to frame 0. play and
 * Play do the same thing; Start calls the lowercase one when AutoPlay is set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageAnimation : MonoBehaviour {
	private Image ImageSource;
	/// <summary>
	/// Passes left after the current one: LoopTime 3 gives 2 here, so the run restarts twice and
	/// plays 3 passes in all.
	/// </summary>
	private int tempLoopTime = 1;
	private int mCurFrame;
	private float mDelta;
	public Sprite[] SpriteFrames;
	public float FPS = 5f;
	public bool IsPlaying;
	public bool Foward = true;
	public bool AutoPlay;

	public int LoopTime = 1;

	public UnityEvent m_EventTrigger = new UnityEvent();
	private Action m_EndCallBack;

	public int FrameCount {
		get { return SpriteFrames.Length; }
	}

	void Awake() {
		ImageSource = gameObject.GetComponent<Image>();
	}

	void Start() {
		if (AutoPlay)
			play();
	}

	void SetSprite(int idx) {
		ImageSource.sprite = SpriteFrames[idx];
		// SetNativeSize resizes the Image to each frame's own size, so frames of different sizes
		// change the layout.
		ImageSource.SetNativeSize();
	}

	public void setEndCallBack(Action eventTrigger) {
		this.m_EndCallBack = eventTrigger;
	}

	public void play() {
		SetSprite(0);
		IsPlaying = true;
		Foward = true;
		this.tempLoopTime = this.LoopTime;
		this.tempLoopTime--;

		mDelta = 0;
	}

	public void Play() {
		SetSprite(0);
		IsPlaying = true;
		Foward = true;
		this.tempLoopTime = this.LoopTime;
		this.tempLoopTime--;
		mDelta = 0;
	}

	public void playByDelayTime(float delayTime) {
		// Invoke calls Play by name after the delay; frame 0 is shown meanwhile.
		Invoke("Play", delayTime);
		SetSprite(0);
	}

	/// <summary>
	/// Leaves the frame and loop count as they are; from frame 0 the first step goes below zero and
	/// either wraps to the last frame or ends the run.
	/// </summary>
	public void PlayReverse() {
		IsPlaying = true;
		Foward = false;
	}

	void Update() {
		if (!IsPlaying || FrameCount == 0) {
			return;
		}

		mDelta += Time.deltaTime;
		// A frame advances only after more than 1/FPS seconds build up, and the leftover time is
		// dropped; at FPS 5 and 60 updates a second that is about every 13th update.
		if (mDelta > 1 / FPS) {
			mDelta = 0;
			if (Foward)
				mCurFrame++;
			else
				mCurFrame--;

			if (mCurFrame >= FrameCount) {
				if (this.LoopTime == -1) {
					mCurFrame = 0;
				} else {
					if (this.tempLoopTime > 0) {
						this.tempLoopTime--;
						mCurFrame = 0;
					} else {
						IsPlaying = false;
						if (this.m_EventTrigger != null) {
							this.m_EventTrigger.Invoke();
						}

						if (this.m_EndCallBack != null) {
							// The end callback is cleared after one use and must be set again for
							// each run, while m_EventTrigger stays.
							this.m_EndCallBack();
							this.m_EndCallBack = null;
						}

						mCurFrame = 0;
						return;
					}
				}
			} else if (mCurFrame < 0) {
				if (this.LoopTime == -1) {
					mCurFrame = FrameCount - 1;
				} else {
					if (this.tempLoopTime > 0) {
						this.tempLoopTime--;
						mCurFrame = FrameCount - 1;
					} else {
						IsPlaying = false;
						if (this.m_EventTrigger != null) {
							this.m_EventTrigger.Invoke();
						}

						if (this.m_EndCallBack != null) {
							this.m_EndCallBack();
							this.m_EndCallBack = null;
						}

						mCurFrame = 0;
						return;
					}
				}
			}

			SetSprite(mCurFrame);
		}
	}

	public void Pause() {
		IsPlaying = false;
	}

	public void Resume() {
		if (!IsPlaying)
			IsPlaying = true;
	}

	public void Stop() {
		mCurFrame = 0;
		SetSprite(mCurFrame);
		IsPlaying = false;
	}

	public void Rewind() {
		mCurFrame = 0;
		SetSprite(mCurFrame);
		Play();
	}
}
