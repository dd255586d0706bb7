/*
 * Shows one native ad banner. LoadAd, called from Start when ShowOnAwake is set or called by
 * others, requests the zone's ad JSON. OnCompleteRequest reads the landing link, tracking URLs,
 * image URL and text, and LoadIcon downloads the image into Icon and then fires the impression
 * trackings. Link stays empty until an ad is parsed, and clicks are ignored while it is empty;
 * once set, a click opens it and fires the click trackers. Request errors and timeouts are only
 * logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using DG.Tweening;

public static class ImageTypeExt
{
  /// <summary>
  /// Relies on the enum order: Icon maps to the "icon" key and ScreenShots to "screenshots" in the
  /// ad JSON.
  /// </summary>
  public static string ObtainKey( this NativeAdButton.ImageType value )
  {
    string[] Values = new string[]
    {
      "icon",
      "screenshots"
    };
    return Values[(int)value];
  }
}

// 画面下に表示されているバナーを制御するメソッド群。
public class NativeAdButton : MonoBehaviour
{
  public enum ImageType 
  { 
    Icon,
    ScreenShots
  }

  //-----------------------------------------------------------
  // SerializedField
  //-----------------------------------------------------------
  [SerializeField]
  private AdZone Zone;
  [SerializeField]
  private Button Button;
  [SerializeField]
  private Text Desc;
  [SerializeField]
  private Image Icon;
  [SerializeField]
  private ImageType ImageTypeValue;
  [SerializeField]
  protected bool ShowOnAwake;

  //-----------------------------------------------------------
  // Privateフィールド
  //-----------------------------------------------------------

  // リンク先。最初は広告鯖にアクセスしてからStringに入る。
  private string Link;
  /// <summary>
  /// Replaced only when the response has a clicktrackers entry; while empty, no click tracking is
  /// sent.
  /// </summary>
  private List<string> ClickTrackers = new List<string>();

  //-----------------------------------------------------------
  // 公開関数
  //-----------------------------------------------------------
  private void Start()
  {
    // 広告が無い場合の文字列を作る。
    if( Desc != null ) Desc.text = string.Empty;
    // バナーを押したときの反応を登録する。
    this.Button.OnClickAsObservable()
               .Where( _ => !string.IsNullOrEmpty( Link ) )
               .Subscribe( _ =>
                           {
                             Application.OpenURL( Link );
                             if( ClickTrackers.Count != 0 )
                             {
                               SendTracking( ClickTrackers );
                             }
                           } ).AddTo( this );

    if( !ShowOnAwake ) return;
    LoadAd();
  }

  public void LoadAd()
  {
    // 広告情報を読み込む
    string Url = SVC.Ad.GetGRSSPUrl( Zone.ObtainId() );
    // The request must finish within GlobalParameter.TimeOutSeconds, or the error branch logs the
    // timeout.
    UniRx.ObservableWWW.GetWWW(Url).Timeout( TimeSpan.FromSeconds( GlobalParameter.TimeOutSeconds ) )
	    .Subscribe(receivedData => this.OnCompleteRequest(receivedData),
      err =>
      {
        GRAdvancedDebugLog.Log( "ADERROR:" + err );
      }).AddTo( this );
  }

  //-----------------------------------------------------------
  // privateメソッド
  //-----------------------------------------------------------
  private void OnCompleteRequest(WWW Responce )
  {
    string ResponceText = Responce.text;

    var dict = Json.Deserialize( ResponceText ) as Dictionary<string, object>;
    // The top-level object is keyed by zone id, and the ad fields sit under that entry.
    dict = dict[Zone.ObtainId()] as Dictionary<string, object>;
    if( !dict.ContainsKey( ImageTypeValue.ObtainKey() ) && !dict.ContainsKey( ImageTypeValue.ObtainKey() ) || 
    	!dict.ContainsKey( "landingURL" ) || !dict.ContainsKey( "trackings" ) )
    {
      return;
    }
    // Reached only when the image key, landingURL and trackings are all present.
    Link = (string)dict["landingURL"];
    
    var trackings = ( IList )dict["trackings"];
    if( dict.ContainsKey( "clicktrackers" ))
    {
      var clicktrackers = ( IList )dict["clicktrackers"];
      ClickTrackers = clicktrackers.Cast<string>().ToList();
    }
    // content
    var contentDict = dict[ImageTypeValue.ObtainKey()] as Dictionary<string, object>; // 画像データひとつを取得
    // The image entry is itself an object whose url field holds the image address.
    var url = (string)contentDict["url"];

    // 指定の画像（Icon or ScreenShots）を読み込む。
    this.LoadIcon( url, trackings.Cast<string>().ToList() );

    // テキストを広告情報に応じて変更する。
    if( Desc != null )
    {
      string _testDescription = string.Empty;

      if( dict.ContainsKey( "title" ) ) _testDescription = (string)dict["title"];
      // description overrides title when both are present; with neither, the text stays empty.
      if( dict.ContainsKey( "description" ) ) _testDescription = (string)dict["description"];

      int WordLen = Zone.ObtainWordLength(); // ゾーンでテキストの長さを変更する。
      // Example: with a word length of 10, a 14-character description becomes its first 10
      // characters plus "...", 13 characters in all.
      if( _testDescription.Length > WordLen ) // テキストが規定文字以上ならば
      {
        _testDescription = _testDescription.Substring( 0, WordLen ); // 文字数超えた分を削っていく
        _testDescription += "...";
      }

      Desc.text = _testDescription;
    }
  }

  // URLからアイコン画像を読み込む。
  private void LoadIcon( string Url, List<string> Trackings )
  {
    ObservableWWW.GetWWW( Url ).Timeout( TimeSpan.FromSeconds( GlobalParameter.TimeOutSeconds ) ).Subscribe( receivedData =>
    {
    // ダウンロードしたアイコン画像をIconに反映する。
    var texture = receivedData.textureNonReadable;
      // The sprite covers the whole texture and has a centred pivot.
      var sprite = Sprite.Create( texture, new Rect( 0.0f, 0.0f, texture.width, texture.height ), new Vector2( 0.5f, 0.5f ) );
      this.Icon.sprite = sprite;
      // Impression trackings are sent only after the image has loaded and been shown.
      SendTracking( Trackings );
    }, err =>
    {
      GRAdvancedDebugLog.Log( "ADERROR:" + err );
    } ).AddTo( this );
  }

  // app情報に設定されていたtrackingsをトラッキングする。　
  private void SendTracking( List<string> Links )
  {
    foreach (var url in Links) {
      // Entries not starting with "http" are skipped, and https addresses also pass this check.
      // Responses are ignored.
      bool IsValidUrl = url.StartsWith( "http" );
      if( !IsValidUrl ) continue;
      
      ObservableWWW.GetWWW( url ).Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
      .Subscribe( receivedData =>
                  {} ,
                  err =>
                    { GRAdvancedDebugLog.Log( "ADERROR:" + err ); } ).AddTo( this );
    };
  }
}
