/*
 * Gets the nested dictionary stored under a key, adding an empty one first when the key is
 * missing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtensions
{
    public static Dictionary<string, object> TryGetValueEx(
                    this Dictionary<string, object> Dictionary, string Key)
    {
        if(Dictionary.ContainsKey(Key) == false)
            Dictionary.Add(Key, new Dictionary<string, object>());

        // An existing value of another type yields null here.
        return Dictionary[Key] as Dictionary<string, object>;
    }
}
