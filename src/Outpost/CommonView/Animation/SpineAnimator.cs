/*
 * Plays a named Spine animation on the SkeletonGraphic of the same GameObject and runs an optional
 * callback when it completes. Play starts the coroutine; a caller can also yield PlayCoroutine
 * directly to wait for it.
 */
using System;
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Outpost.CommonView.Animation
{
	public class SpineAnimator : MonoBehaviour
	{
		private SkeletonGraphic Anim;
		
		private void Awake()
		{
			Anim = this.GetComponent<SkeletonGraphic>();
		}
		
		public void Play(string AnimName,bool IsLoop = false,int TrackIndex = 0,Action AfterCB = null)
		{ 
			StartCoroutine(PlayCoroutine(AnimName,IsLoop,TrackIndex,AfterCB));
		}

		public IEnumerator PlayCoroutine(string AnimName, bool IsLoop = false, int TrackIndex = 0, Action AfterCB = null)
		{
			// SetAnimation replaces whatever is playing on TrackIndex. The wait below ends at the
			// entry's first Complete event, which for a looping animation is the end of its first
			// loop.
			TrackEntry entry = Anim.AnimationState.SetAnimation(TrackIndex,AnimName,IsLoop);
			yield return new WaitForSpineAnimationComplete(entry);
			GRUtil.SafeCall(AfterCB);
		}
	}
}
