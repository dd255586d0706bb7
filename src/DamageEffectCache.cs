/*
 * Loads one prefab per DamageEffectType once and clones it on demand. Initialize fills CacheDict
 * and ignores later calls. Every Instantiate overload reads CacheDict by type, so Initialize must
 * run first or the lookup throws KeyNotFoundException. Each clone gets a localScale of one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダメージエフェクトキャッシュ
/// </summary>
public class DamageEffectCache : SingletonMonoBehaviour<DamageEffectCache> {

    private bool Initialized = false;

    private Dictionary<DamageEffectType, Cache> CacheDict = new Dictionary<DamageEffectType, Cache>();

    public void Initialize() {

        // Repeated calls return here, so types are never added twice.
        if (Initialized) return;

        foreach (DamageEffectType type in System.Enum.GetValues(typeof(DamageEffectType))) {
            Cache cache = new Cache();
            cache.LoadOrigin(type.ObtainPrefabPath());
            CacheDict.Add(type, cache);
        }

        Initialized = true;
    }

    public GameObject Instantiate(DamageEffectType Type, Transform Parent) {
        GameObject Temp = GameObject.Instantiate(this.CacheDict[Type].Origin, Parent);
        SetDefaultScale(ref Temp);
        return Temp;
    }

    public GameObject Instantiate(DamageEffectType Type, Vector3 position, Quaternion rotation, Transform parent) {
        GameObject Temp = GameObject.Instantiate(this.CacheDict[Type].Origin, position, rotation, parent);
        SetDefaultScale(ref Temp);

        return Temp;
    }

    public GameObject Instantiate(DamageEffectType Type, Vector3 Position, bool selfRotaion) {
        var Origin = this.CacheDict[Type].Origin;
        GameObject Temp = null;
        
        // With selfRotaion the clone takes the prefab's own local rotation, otherwise no rotation;
        // this overload sets no parent.
        if (selfRotaion) {
            Temp = GameObject.Instantiate(Origin, Position, Origin.transform.localRotation);
        } else {
            Temp = GameObject.Instantiate(Origin, Position, Quaternion.identity);
        }

        SetDefaultScale(ref Temp);

        return Temp;
    }

    private void SetDefaultScale(ref GameObject GameObject) {
        // Resets scale regardless of the prefab or parent, so a prefab scaled 2 still spawns at 1.
        GameObject.transform.localScale = Vector3.one;
    }

    private class Cache {
        public GameObject Origin { get; private set; }

        public void LoadOrigin(string PrefabPath) {
            this.Origin = GRResourceCommon.LoadPrefab(PrefabPath);
        }
    }
}
