/*
 * Value type holding one ranking row: rank, name, score and an IsSelf flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public struct RankingDTO {

    public int Rank;
    public string Name;
    public int Score;
    public bool IsSelf;


    public RankingDTO(int Rank, string Name, int Score, bool IsSelf)
    {
        this.Rank = Rank;
        this.Name = Name;
        this.Score = Score;
        this.IsSelf = IsSelf;
    }
}
