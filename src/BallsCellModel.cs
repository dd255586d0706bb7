/*
 * Cell model carrying an array of player ball entities for one cell.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BallsCellModel : BaseMultiCellModel {
    public PlayerBallEntity[] Balls;
}
