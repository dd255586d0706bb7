/*
 * Live2D scene object holding only a model reference and a shown flag.
 */
using UnityEngine;

namespace Novel
{
	public class Live2dObject : AbstractObject
	{
		private GameObject live2dModel;
		private bool isShow;

		public Live2dObject() : base()
		{
			this.gameManager = NovelSingleton.GameManager;
		}

	}
}
