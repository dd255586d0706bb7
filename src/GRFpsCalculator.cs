/*
 * Shows frames per second in a Text component, averaging over windows of at least half a second
 * measured in real time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GRFpsCalculator : MonoBehaviour {

    Text FpsText;
    int FrameCount;
    float PrevTime;

    void Start(){
        FpsText = GetComponent<Text>();
        FpsText.text = string.Empty;
        FrameCount = 0;
        PrevTime = 0f;
    }

    void Update(){
        FrameCount++;
        var time = Time.realtimeSinceStartup - PrevTime;
        // For example, 30 frames over 0.5 seconds shows 60.0 FPS; the first window counts from
        // startup.
        if( time >= 0.5f ){
            FpsText.text = string.Format("{0:00.0} FPS", FrameCount / time);
            FrameCount = 0;
            PrevTime = Time.realtimeSinceStartup;
        }
    }
}
