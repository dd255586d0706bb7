//メインパート
public enum MainTutorialPhase
{
    /// <summary>
    /// None at -2 and Prologue at -1 sit below Story, so only Story through Finish match the
    /// trailing counts 0 to 16.
    /// </summary>
    None = -2,
    Prologue = -1,
    Story = 0,  //0
    Attack,      //1
    KemoP,       //2
    Continue,    //3
    SkillBefore, //4    スキル発動前
    SkillAfter,  //5    スキル発動後
    Cerulean,    //6    青ぼー
    Weak,        //7
    ModeGauge,   //8
    Result,      //9
    GachaTop1,   //10
    GachaTop2,   //11
    GachaResult, //12
    HomeFriends, //13
    HomeBeast,   //14
    HomeGo,      //15
    Finish,      //16
}
