using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using welsanex.System;
public class BallsCellModel : BaseMultiCellModel {
    /// <summary>
    /// One cell shows several balls at once.
    /// </summary>
    public PlayerBallEntity[] Balls;
}
