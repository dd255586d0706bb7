using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using welsanex.System;
    public class BaseMultiCellModel : BaseReusableCellModel 
    {
    }
