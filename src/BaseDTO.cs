/*
 * Empty base class that AnnounceDTO and BallDTO derive from.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BaseDTO {
}
