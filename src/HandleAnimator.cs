using UnityEngine;

//! A script for switching hand's image
public class HandleAnimator : MonoBehaviour
{
    /// <summary>
    /// Image of hand
    /// </summary>
    [SerializeField]
    public GameObject[] handleImage;
    /// <summary>
    /// Indicates the current clockwise rotation angle from the 12 o'clock direction
    /// </summary>
    [SerializeField]
    public float Rotation;
    
    /// <summary>
    /// Refresh runs every frame, so changes to Rotation take effect on the next frame.
    /// </summary>
    void Update()
    {
        Refresh();
    }

    /// <summary>
    /// Function for switching the image of hand.
    /// </summary>
    public void Refresh()
    {
        if(Rotation < 0)
        {
            // Maps a negative angle into range, e.g. -90 becomes 270; below -360 the result is
            // still negative and is clamped to 0.
            Rotation = 360f - Mathf.Abs(Rotation);
        }
        
        if (Rotation >= 360)
        {
            Rotation %= 360;
        }

        // Keeps values such as 359.5 below 359, so the last sector always matches.
        Rotation = Mathf.Clamp(Rotation, 0, 359);

        // Degrees per image, e.g. 8 images give 45, and 100 degrees selects index 2. An empty
        // array gives infinity and shows nothing.
        float ArrowNumber = 360f / handleImage.Length;

        for(int i = 0; handleImage.Length - 1 >=i;i++)
        {
            if(handleImage[i] != null)
            {
                handleImage[i].SetActive(false);
            }
        }
        // Only the first image whose sector contains Rotation is shown.
        for (int i = 0; handleImage.Length - 1 >= i; i++)
        {
            if (handleImage[i] != null && Rotation < ArrowNumber * (i + 1) && Rotation >= ArrowNumber * i)
            {
                handleImage[i].SetActive(true);
                break;
            }
        }
    }
}
