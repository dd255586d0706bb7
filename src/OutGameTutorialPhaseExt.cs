/*
 * Maps a phase's enum value to a tutorial id offset by 16, so value 2 gives 18; values outside 0
 * to 3 throw.
 */
using UnityEngine;

public static class OutGameTutorialPhaseExt
{
  // 表示するチュートリアルIDを返す
  public static int ObtainTutorialId ( this OutGameTutorialPhase value )
  {
    int BasePhaseMax = 16;
    int[] Phase = new int[]
    {
      BasePhaseMax + 0,
      BasePhaseMax + 1,
      BasePhaseMax + 2,
      BasePhaseMax + 3,
    };

    return Phase[ (int)value ];
  }
}
