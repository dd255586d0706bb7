/*
 * Rebuilds a list of announcement cells. Each update destroys the previous cells, then
 * instantiates one cell prefab per DTO under ListView and initialises it with its index and data.
 * Each cell is kept in ItemObjects so RemoveAll and RemoveChild can destroy it later.
 */
using System.Collections.Generic;
using UnityEngine;
using Outpost.CommonView.Animation;

	public class AnnounceView : MonoBehaviour
	{
		#region SerializeField

		[SerializeField]
		private GameObject ListView;

		#endregion

		#region variables and properties.

		private readonly List<GameObject> ItemObjects = new List<GameObject>();

		#endregion

		public void UpdateListView(List<AnnounceDTO> AnnounceInfoList)
		{
			RemoveAll();
			// The view stays inactive while the cells are built and is reactivated once all exist.
			gameObject.SetActive(false);
			for (int i = 0; i < AnnounceInfoList.Count; ++i)
			{
				GenerateCell(AnnounceInfoList[i],i);
			}
			gameObject.SetActive(true);
		}
		
		private void GenerateCell(AnnounceDTO dto,int index)
		{
			GameObject cellObj = 
				UnityEngine.Object.Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellNotice"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, ListView.transform);
			// With worldPositionStays false, the cell's local layout values are kept relative to
			// ListView.
			cellObj.transform.SetParent(ListView.transform, false);
			CellAnnounce sc = cellObj.GetComponentInChildren<CellAnnounce>(true);
			sc.Init(index,dto);
			ItemObjects.Add(cellObj);
		}

		public void RemoveChild(GameObject Item)
		{
			ItemObjects.Remove(Item);
			UnityEngine.Object.Destroy(Item);
		}
		public void RemoveAll()
		{
			ItemObjects.ForEach(item =>
			{
				// Destroy takes effect at the end of the frame, so old cells can still sit under
				// ListView until then.
				UnityEngine.Object.Destroy(item);
			});
			ItemObjects.Clear();
		}
	}
