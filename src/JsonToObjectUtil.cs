/*
 * Walks an area JSON down to stages, waves and object lists, and turns each object node into an
 * ObjectVO from its id, position, rotation and scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ステージ配置JSONをたどってObjectVOにするユーティリティ
/// エリアファイル：{"stage":[{"wave":[{"balls":[...],"enemies":[...],"gimmicks":[...]}]}]}
/// 各オブジェクト：{"id":1,"position":{"x":0,"y":0,"z":0},"rotation":{...},"scale":{...}}
/// </summary>
public static class JsonToObjectUtil
{
	/// <summary>
	/// エリアファイルからステージを取得（StageIdは1始まり）
	/// </summary>
	public static JsonNode GetStage(JsonNode AreaJson, int StageId)
	{
		return AreaJson["stage"][StageId - 1];
	}

	/// <summary>
	/// ステージからウェーブを取得（WaveCountは1始まり）
	/// </summary>
	public static JsonNode GetWave(JsonNode StageJson, int WaveCount)
	{
		return StageJson["wave"][WaveCount - 1];
	}

	/// <summary>
	/// ウェーブ内の種類(balls/enemies/gimmicks)の一覧
	/// </summary>
	public static List<JsonNode> GetJsonObjects(JsonNode WaveJson, string Key)
	{
		return WaveJson[Key].ToList();
	}

	public static ObjectVO JsonToObjectVO(JsonNode Json)
	{
		// Values are read as object and passed to Convert, so an id stored as 3 or as 3.0 both
		// give 3, and coordinates may be stored as integers.
		return new ObjectVO(
			Convert.ToInt32(Json["id"].Get<object>()),
			ToVector3(Json["position"]),
			ToVector3(Json["rotation"]),
			ToVector3(Json["scale"]));
	}

	/// <summary>
	/// Rotation is read the same way, so it is three numbers and not a quaternion.
	/// </summary>
	private static Vector3 ToVector3(JsonNode Json)
	{
		return new Vector3(
			Convert.ToSingle(Json["x"].Get<object>()),
			Convert.ToSingle(Json["y"].Get<object>()),
			Convert.ToSingle(Json["z"].Get<object>()));
	}
}
