/*
 * Gives one shared instance per component type: Instance finds and caches the first loaded T, and
 * with IsDontDestroy set, Awake destroys other copies and keeps the instance across scene loads.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// シーンに1つしか存在させたくないオブジェクトにアタッチする抽象基底クラス
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	// インスタンス
	private static T instance;

	/// <summary>
	/// ゲームオブジェクトを Destroy で破棄させない（シーン遷移で消さない）
	/// </summary>
	[SerializeField]
	private bool IsDontDestroy = true;


	/// <summary>
	/// 全シーンで管理するオブジェクト
	/// </summary>
	public static T Instance {
		get {
			if( instance == null ) {
				Type t = typeof( T );

				// FindObjectOfType returns null when no T is loaded, so the search is repeated on
				// the next access.
				instance = (T)FindObjectOfType( t );
			}

			return instance;
		}
	}
	protected virtual void Awake() {
		if( IsDontDestroy == false ) {
			return;
		}

		if( this != Instance ) {
			Destroy( this.gameObject );
			return;
		}

		DontDestroyOnLoad( this.gameObject );
	}

	/// <summary>
	/// 初期化メソッド
	/// </summary>
	protected virtual void Start() { }

	/// <summary>
	/// 再起動（エディタのみ）
	/// </summary>
	[Conditional( "UNITY_EDITOR" )]
	private static void Restart() {
		if( Application.loadedLevelName == "WorkSpace" ) {
			return;
		}
	}
}
