/*
 * Plays the tap sound effect whenever the toggle's isOn is seen to become true.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(Toggle))]
public class SoundReactorToggle : MonoBehaviour
{
     private void Start()
     {
          Toggle toggle = GetComponent<Toggle>();
          // ObserveEveryValueChanged checks isOn each frame and also emits the starting value, so
          // a toggle already on at Start plays the sound once.
          toggle.ObserveEveryValueChanged((view) => view.isOn)
               .Where((x) => x == true)
               .Subscribe((_) => SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap));
     }
}
