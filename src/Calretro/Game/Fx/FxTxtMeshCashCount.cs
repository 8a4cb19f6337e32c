/*
 * Shows the ShopManager's collected coin total on this object's TextMesh. It rewrites the text
 * every two scaled seconds for as long as the component runs.
 */
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Singleton;
using System.Collections;
using UnityEngine;

namespace Calretro.Game.Fx
{
	public class FxTxtMeshCashCount : MonoBehaviour
	{
		public IEnumerator Start()
		{
			TextMesh txt = GetComponent<TextMesh>();

			while (true)
			{
				if (txt != null)
				{

					txt.text = SingleDontDestroy<ShopManager>.instance.allCollectedCoints.ToString();
				}

				yield return new WaitForSeconds(2);
			}
		}
	}
}
