/*
 * Empty root class of the cell model hierarchy here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BaseReusableCellModel {
}
