/*
 * Plays sound effects through a pool of AudioSource components kept in SeSourceList and music
 * through the single BgmSource, loading clips by name from Sounds/Se or Sounds/Bgm. Names in the
 * built-in arrays are flagged for the loader. A short per-name guard drops repeats of the same
 * effect. A coroutine polls a source until it stops and then runs a callback, which is how music
 * is lowered under an effect and restored afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public class GRAudioManager : SingletonMonoBehaviour<GRAudioManager>
{
    public AudioSource BgmSource;
    public List<AudioSource> SeSourceList = new List<AudioSource>();

    /// <summary>
    /// Holds the names started within the last 100 ms; PlaySE refuses any name still listed here.
    /// </summary>
    List<string> PlayingSeName = new List<string>();

    /// <summary> ビルトイン音源リスト </summary>
    private static readonly string[] BuiltinSE = new string[]
    { 
        ResourcesData.SeGachaTap, ResourcesData.SeTap 
    };
    private static readonly string[] BuiltinBGM = new string[]
    { 
        ResourcesData.BgmHome2, ResourcesData.BgmTop2 
    };

    public float SeVolume { get; private set; }

    public float BgmVolume { get; private set; }

    public float TmpBgmVolume { get; set; }

    /// <summary>
    /// Creates five effect sources up front so the first plays do not add components.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        for (int i = 0; i < 5; i++)
        {
            AddAudioSource();
        }
    }
    
    public AudioSource PlaySE(string SeName, bool IsLoop = false)
    {
        // For example, two calls for the same name 50 ms apart give one sound, and the second call
        // returns null.
        if (PlayingSeName.Contains(SeName))
        {
            return null;
        }
        
        AudioClip Clip;

        // ビルトインの音源かどうか
        var builtin = BuiltinSE.Contains(SeName);

        Clip = GRResourceCommon.Load<AudioClip>("Sounds/Se/" + SeName, builtin);
        
        if (Clip == null)
        {
            return null;
        }
        
        // Takes the first source that is not playing; if all are busy a new one is added, so
        // overlapping effects do not cut each other off.
        AudioSource source = GetAvailableSource();
        // Volume is read at play time, so SetSEVolume only affects effects started afterwards.
        source.volume = SeVolume;
        source.clip = Clip;
        source.loop = IsLoop;
        source.Play();
        PlayingSeName.Add(SeName);

        //取得したらすぐはずすとPlayTime時間で0.5秒内2回同じの再生されないため少し間を開けて除く
        Observable
            .Timer(System.TimeSpan.FromMilliseconds(100d))            
            .Subscribe(_ => 
            {
                PlayingSeName.Remove(SeName);
            });
        
        return source;
    }

    AudioSource GetAvailableSource()
    {
        var srcs = SeSourceList.FirstOrDefault(src => !src.isPlaying);
        
        if (srcs == null)
            srcs = AddAudioSource();
        
        return srcs;
    }
    
    AudioSource AddAudioSource ()
    {
        var srcs = gameObject.AddComponent<AudioSource>();
        SeSourceList.Add(srcs);
        
        return srcs;
    }

    // SEを再生し、終了後にCallbackを行う
    // CoroutineのパフォーマンスがUpdateに比べて2倍重くなってしまうため
    // より正確にSEの再生と再生終了コールバックを行いたい場合はOnAudioFilterReadを使用する
    public void PlaySE(string SeName, System.Action Callback)
    {
        var Source = PlaySE(SeName);
        // Null means the repeat guard blocked the name or its clip did not load, and in that case
        // Callback is never invoked.
        if (Source == null)
        {
            return;
        }
        StartCoroutine(SePlayingConfirm(Source, Callback));
    }

    public void PlaySEWithSmallBGM (string SeName)
    {
        var Source = GRAudioManager.Instance.PlaySE(SeName);
        if (Source == null)
        {
            return;
        }
        // Lowers the music by the scale parameter (for example, 0.8 × 0.5 gives 0.4). On
        // completion it sets the volume to the player's stored BGM volume, not to the value it had
        // before lowering.
        GRAudioManager.Instance.SetBgmVolume(GRAudioManager.Instance.BgmVolume * GM.I.GetParam("bgm_scale_in_playing_se"));
        GRAudioManager.Instance.StartCoroutine(GRAudioManager.Instance.SePlayingConfirm(Source, () =>
        {
            GRAudioManager.Instance.SetBgmVolume(GD.M.PlayerEntity.Value.BgmVolume);
        }));
    }

    public void PlayRandomSe(List<string> SeNameList)
    {
        // Random.Range with ints excludes the upper bound, so the index stays within 0..Count-1;
        // the list must not be empty.
        Instance.PlaySE(SeNameList[UnityEngine.Random.Range(0, SeNameList.Count)], false);
    }

    public void StopSE()
    {
        SeSourceList.ForEach(source => { source.Stop(); });
        // Also empties the pool list, so the next PlaySE adds a fresh AudioSource through
        // AddAudioSource.
        SeSourceList.Clear();
    }

    public void PlayBGM(string BgmName)
    {
        // すでに再生している場合は処理を終了する
        if (BgmSource.clip != null && BgmSource.clip.name == BgmName)
        {
            return;
        }

        // ビルトインの音源かどうか
        var builtin = BuiltinBGM.Contains(BgmName);
        BgmSource.clip = GRResourceCommon.Load<AudioClip>("Sounds/Bgm/" + BgmName, builtin);
        BgmSource.volume = BgmVolume;
        BgmSource.loop = true;
        BgmSource.Play();
    }

    public void StopBGM()
    {
        BgmSource.Stop();
        BgmSource.clip = null;
    }

    public bool IsBGMPlaying()
    {
        return BgmSource.isPlaying;
    }

    /// <summary>
    /// BGMの音量を変更する
    /// </summary>
    /// <remarks>
    /// UnityのWebGL上でAudioSourceに直接音量を変更する処理を行うと
    /// seek out of boundsのExceptionが発生するため苦肉の対策として
    /// UniRxでスレッドを分けて別処理で行いその後メインスレッドにvolumeを代入する処理を行うようにしている
    /// </remarks>
    /// <param name="Volume">音量(0.0 ~ 1.0)</param>
    public void SetBgmVolume(float Volume)
    {
        // The value is emitted on subscription and the assignment is scheduled with
        // ObserveOnMainThread, so BgmVolume and BgmSource.volume may only change after this method
        // returns.
        var _ = Observable
            .Create<float>((observer) =>
            {
                observer.OnNext(Volume);
                return null;
            })
            .ObserveOnMainThread()
            .Subscribe(volume =>
            {
                BgmVolume = volume;
                BgmSource.volume = volume;
            });
    }

    public void SetSEVolume(float Volume)
    {
        SeVolume = Volume;
    }

    IEnumerator SePlayingConfirm(AudioSource CurrentSource, System.Action Callback)
    {
        // A missing source still gets its callback at once.
        if (CurrentSource == null)
        {
            GRUtil.SafeCall(Callback);
            yield break;
        }

        // 音の終了を待つ
        while (true)
        {
            // Checks once per physics step. A looping source never stops by itself, so its
            // callback waits until something stops it.
            yield return new WaitForFixedUpdate();
            if (!CurrentSource.isPlaying)
            {
                GRUtil.SafeCall(Callback);
                break;
            }
        }
    }
}
