/*
 * Ranking row showing the name, rank and score as text, with the highlight background shown only
 * on the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingContent : MonoBehaviour
{
    [SerializeField] private Text Text_Name;
    [SerializeField] private Text Text_Rank;
    [SerializeField] private Text Text_Count;
    [SerializeField] private GameObject Bg_Me;

    public void Init(RankingDTO DTO)
    {
        Text_Name.text = DTO.Name;
        Text_Rank.text = DTO.Rank.ToString();
        Text_Count.text = DTO.Score.ToString();

        Bg_Me.SetActive(DTO.IsSelf);
    }
}
