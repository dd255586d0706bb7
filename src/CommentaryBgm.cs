/*
 * When the player can play commentary, plays a random registered clip every
 * commentary_occurrence_time seconds unless StopBgmFunc returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class CommentaryBgm : MonoBehaviour
{
	List<string> CommentaryList = new List<string> ();
	string PrevBgm;

	public void Init (Func<bool> StopBgmFunc)
	{
		if (!GD.M.PlayerEntity.Value.CanPlayCommentary) {
			return;
		}

		Observable.Interval (TimeSpan.FromSeconds (GM.I.GetParam ("commentary_occurrence_time")))
			.Where (_ => !StopBgmFunc ())
			.Subscribe (__ => {
				// Excluding the previous and silent clips avoids an immediate repeat; with one
				// real clip the fallback lets it repeat, and with none nothing plays.
				var NeList = CommentaryList.Where (bgm => bgm != PrevBgm).Where (bgm => bgm != ResourcesData.SeSilent).ToList ();
				if (NeList.Count == 0) {
					NeList = CommentaryList.Where (bgm => bgm != ResourcesData.SeSilent).ToList ();
					if (NeList.Count == 0) {
						return;
					}
				}

				var Random = UnityEngine.Random.Range (0, NeList.Count);
				var Bgm = NeList [Random];
				PrevBgm = Bgm;
				SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySEWithSmallBGM (Bgm);
			}).AddTo (this);
	}

	public void AddBgm (string Bgm)
	{
		CommentaryList.Add (Bgm);
	}
}
