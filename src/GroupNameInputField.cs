/*
 * Binds an input field to the title of the player's current party, limited to 10 characters. When
 * editing ends, a blank entry restores the stored title; otherwise the typed text becomes the new
 * title. The party is looked up by PartyIndex on each read.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

[RequireComponent(typeof(InputField))]
public class GroupNameInputField : MonoBehaviour {
    InputField NameInputField;
    const int LimitLengh = 10;

    void Start() {
        NameInputField = GetComponent<InputField>();
        NameInputField.characterLimit = LimitLengh;
        UpdateGroupName();

        NameInputField.OnEndEditAsObservable().Subscribe(title => {
            if (string.IsNullOrEmpty(title)) {
                NameInputField.text = GD.M.PlayerPartyList[GD.M.PlayerEntity.Value.PartyIndex].Title;
            } else {
                GD.M.PlayerPartyList[GD.M.PlayerEntity.Value.PartyIndex].Title = title;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Needs Start to have run first, since the field reference is only fetched there.
    /// </summary>
    public void UpdateGroupName() {
        NameInputField.text = GD.M.PlayerPartyList[GD.M.PlayerEntity.Value.PartyIndex].Title;
    }
}
