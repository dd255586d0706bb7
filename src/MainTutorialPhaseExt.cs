using static GRSceneManager;
using System;

public static class MainTutorialPhaseExt
{
  // フェーズに応じたシーンを取得
  public static MainScene ObtainMainScene( this MainTutorialPhase value )
  {
    // One entry per phase, in enum order; adding a phase needs a matching entry here or the index
    // goes out of range.
    MainScene[] Scenes =
    {
      MainScene.None,       // None
      MainScene.Prologue,   // Prologue
      MainScene.Story,      // MeetBit
      MainScene.Block,  // ExplainAreaInfo
      MainScene.Block,  // BPHeal
      MainScene.Block,  // ScoreUp
      MainScene.Block,  // ExplainRequestInfo
      MainScene.Block,  // AreaMap
      MainScene.Block,  // Selloff_01
      MainScene.Block,  // Selloff_02
      MainScene.Block,  // ContentClear + Explain_Chain
      MainScene.Block,  // RecommendLineBoard
      MainScene.SelectGacha, // GachaIntroduction
      MainScene.SelectGacha,// HowToPlayBoosterBall
      MainScene.SelectGacha,// ExplainBoosterBall
      MainScene.Home,     // RecommendBoosterBall
      MainScene.Home,     // Present2
      MainScene.Home,     // Gacha1
      MainScene.Home,     // Story
    };

    // Shifts by |None| so the negative None maps to index 0; with None = -2, Prologue (-1) gets
    // index 1.
    return Scenes[ (int)value + Math.Abs( (int)MainTutorialPhase.None ) ];
  }
}
