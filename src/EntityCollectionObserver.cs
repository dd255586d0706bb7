/*
 * Wraps a list of player entities for saving. Reads through Value, the indexer or enumeration, and
 * each change, set AccessedAfterSave so the list is known to need writing; SetCache loads fresh
 * rows and clears the flag. Deleting takes items out of Items, and only types that declare
 * LogicallyDeleted below GRPlayerEntityBase keep them in DeletedItems, which AllCache puts ahead
 * of the live items. RaiseMaxIndex only ever raises CurrentMaxIndex, so removing items never
 * lowers it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// プレイヤーデータのリストを保持し、読み込み後に触られたかを覚えておくクラス
/// 削除は論理削除：削除フラグを列に持つエンティティ（LogicallyDeletedをoverrideしたもの）は削除済みとしてAllCacheに残り、
/// 保存時にフラグごと書かれる。フラグを持たないエンティティはリストから消えるだけ。
/// 列挙・Count・インデクサは削除されていない要素だけを扱う。
/// </summary>
public class EntityCollectionObserver<T> : IEnumerable<T> where T : GRPlayerEntityBase
{
	// 削除フラグがDBの列に保存されるか（基底の自動プロパティのままなら保存されない）
	private static readonly bool KeepsDeleted =
		typeof(T).GetProperty("LogicallyDeleted").DeclaringType != typeof(GRPlayerEntityBase);

	private List<T> Items = new List<T>();
	private List<T> DeletedItems = new List<T>();

	/// <summary>
	/// 読み込み後に要素が読まれた、または変更された（渡した要素は参照なので保存後も書き換えられうる）
	/// </summary>
	public bool AccessedAfterSave { get; set; }

	/// <summary>
	/// これまでに使われた最大のIndex（削除済みも含む）。新しい要素のIndexはこれ+1
	/// </summary>
	public int CurrentMaxIndex { get; set; }

	/// <summary>
	/// 削除されていない要素のリスト
	/// </summary>
	public List<T> Value
	{
		get
		{
			AccessedAfterSave = true;
			return Items;
		}
	}

	/// <summary>
	/// 保存対象となる全要素（削除フラグを保存できるものは削除済みも含む。同じ主キーなら後に書く生きた要素が勝つよう、削除済みを先に置く）
	/// </summary>
	public List<T> AllCache
	{
		get { return DeletedItems.Concat(Items).ToList(); }
	}

	/// <summary>
	/// 保存後に呼ぶ。EntityServiceの辞書などが持つ要素は次の保存までに書き換えられうるので、触られたリストは次も書く
	/// </summary>
	public void ResetAccess()
	{
	}

	public int Count
	{
		get { return Items.Count; }
	}

	public T this[int index]
	{
		get
		{
			AccessedAfterSave = true;
			return Items[index];
		}
		set
		{
			AccessedAfterSave = true;
			Items[index] = value;
			RaiseMaxIndex(value);
		}
	}

	/// <summary>
	/// DBから読んだ要素で置き換える。読み込み直後なので保存済み扱い
	/// </summary>
	public void SetCache(List<T> list)
	{
		// The list is copied, so later changes to the caller's list do not reach this one;
		// CurrentMaxIndex is not reset and stays at its old value if that was higher.
		Items = new List<T>(list);
		DeletedItems.Clear();
		foreach (var item in Items)
		{
			RaiseMaxIndex(item);
		}
		AccessedAfterSave = false;
	}

	public void Add(T item)
	{
		AccessedAfterSave = true;
		Items.Add(item);
		RaiseMaxIndex(item);
	}

	public int IndexOf(T item)
	{
		return Items.IndexOf(item);
	}

	public void RemoveAt(int index)
	{
		AccessedAfterSave = true;
		// The item is dropped outright, without setting LogicallyDeleted or adding it to
		// DeletedItems, so AllCache no longer holds it.
		Items.RemoveAt(index);
	}

	/// <summary>
	/// 条件に合う要素を差し替える
	/// </summary>
	public void Replace(Func<T, bool> match, T item)
	{
		AccessedAfterSave = true;
		// Every match gets the same item, so two matches leave that item in the list twice.
		for (int i = 0; i < Items.Count; i++)
		{
			if (match(Items[i]))
			{
				Items[i] = item;
			}
		}
		RaiseMaxIndex(item);
	}

	/// <summary>
	/// 条件に合う要素を論理削除する
	/// </summary>
	public void Delete(Func<T, bool> match)
	{
		AccessedAfterSave = true;
		// ToList takes the matches first, because removing from Items while Where is still
		// enumerating it would throw.
		foreach (var item in Items.Where(match).ToList())
		{
			Items.Remove(item);
			item.LogicallyDeleted = true;
			if (KeepsDeleted)
			{
				DeletedItems.Add(item);
			}
		}
	}

	/// <summary>
	/// 先頭（一番古い）要素を論理削除する
	/// </summary>
	public void DeleteFirstElement()
	{
		if (Items.Count == 0)
		{
			return;
		}
		var first = Items[0];
		// Matches by reference, so only the first item is deleted even if another item compares
		// equal to it.
		Delete(item => ReferenceEquals(item, first));
	}

	/// <summary>
	/// 全要素を論理削除する
	/// </summary>
	public void Clear()
	{
		Delete(item => true);
	}

	public List<T>.Enumerator GetEnumerator()
	{
		AccessedAfterSave = true;
		return Items.GetEnumerator();
	}

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		return GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private void RaiseMaxIndex(T item)
	{
		// Null items are skipped; e.g. adding indexes 3 then 1 leaves CurrentMaxIndex at 3.
		if (item != null && item.Index > CurrentMaxIndex)
		{
			CurrentMaxIndex = item.Index;
		}
	}
}
