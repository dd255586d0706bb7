/*
 * Loads Unity assets by path. The generic Load uses AssetBundleResources when
 * GRGameManager.IsAssetBundleMode is on and loadFromBuiltin is false, and Resources otherwise, and
 * falls back to Resources when the first attempt yields null. Each typed method passes its path
 * and flag straight to Load with its asset type.
 */
using UnityEngine;

/// <summary>
/// リソースのロードを共通化したクラス.
/// </summary>
public static class GRResourceCommon
{
	/// <summary>
	///  GRResourceCommon.Loadの汎用化
	/// </summary>
	/// <param name="path"></param>
	/// <param name="loadFromBuiltin"></param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T Load<T> (string path, bool loadFromBuiltin = false) where T : Object
	{
		T resource;
		// loadFromBuiltin forces Resources even in asset-bundle mode.
		if (GRGameManager.IsAssetBundleMode && loadFromBuiltin == false) {
			resource = AssetBundleResources.Load<T> (path);
		} else {
			// The as-cast turns a wrong-typed result into null, which then reaches the fallback
			// below.
			resource = Resources.Load (path, typeof(T)) as T;
		}

		// This also runs after a Resources attempt, repeating the same lookup; null is returned
		// when both attempts fail.
		if (resource == null) {
			// AssetBundleでロードに失敗した場合、スタンドアロンでリロード
			resource = Resources.Load (path, typeof(T)) as T;
		}

		return resource;
	}

	/// <summary>
	/// 画像(background, スキルcue)をロードする
	/// ベースや細かい画像ならLoadSpriteを
	/// </summary>
	public static Texture LoadTexture(string path, bool loadFromBuiltin = false)
	{
		return Load<Texture>(path, loadFromBuiltin);
	}

	/// <summary>
	/// Prefabをロードする
	/// </summary>
	public static GameObject LoadPrefab(string path, bool loadFromBuiltin = false)
	{
		return Load<GameObject>(path, loadFromBuiltin);
	}
		
	/// <summary>
	/// マテリアルをロードする
	/// </summary>
	public static Material LoadMaterial(string path, bool loadFrmBuiltin = false) {
		return Load<Material>(path, loadFrmBuiltin);
	}
		
	/// <summary>
	/// 画像をロードする
	/// </summary>
	public static Sprite LoadSprite(string path, bool loadFromBuiltin = false)
	{
		return Load<Sprite> (path, loadFromBuiltin);
	}

	/// <summary>
	/// フォントをロードする
	/// </summary>
	public static Font LoadFont(string path, bool loadFromBuiltin = false)
	{
		return Load<Font> (path, loadFromBuiltin);
	}

	/// <summary>
	/// TMPフォントをロードする
	/// </summary>
	public static TMPro.TMP_FontAsset LoadTMPFont(string path, bool loadFromBuiltin = false)
	{
		// TMP_FontAsset comes from TextMeshPro and PostProcessingProfile from the PostProcessing
		// package; both take the same bundle-or-Resources path.
		return Load<TMPro.TMP_FontAsset> (path, loadFromBuiltin);
	}

	/// <summary>
	/// TextAssetをロードする
	/// </summary>
	public static TextAsset LoadTextAsset(string path, bool loadFromBuiltin = false)
	{
		return Load<TextAsset>(path, loadFromBuiltin);
	}

	/// <summary>
	/// UI用のアニメーションContorllerロード
	/// </summary>
	public static RuntimeAnimatorController LoadAnimator(string path, bool loadFromBuiltin = false) {
		return Load<RuntimeAnimatorController> (path, loadFromBuiltin);
	}

	/// <summary>
	/// PostProcessingのファイル読み込み
	/// </summary>
	public static UnityEngine.PostProcessing.PostProcessingProfile LoadPostProcessingProfile (string path, bool loadFromBuiltin = false) {
		return Load<UnityEngine.PostProcessing.PostProcessingProfile>(path, loadFromBuiltin);
	}
}
