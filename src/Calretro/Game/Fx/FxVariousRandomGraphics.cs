/*
 * Hides every child except one named Enemy.FX_BOX, then re-activates one of the hidden children
 * picked through Utils.RandomRange, so each instance shows a single graphic variant.
 */
using System.Collections.Generic;
using Calretro.Game.Units.Enemys;
using UnityEngine;

namespace Calretro.Game.Fx
{
	public class FxVariousRandomGraphics : MonoBehaviour
	{
		void Start()
		{
			List<GameObject> units = new List<GameObject>();

			GameObject fromUnit = null;

			foreach (Transform c in transform)
			{
				if (c.name == Enemy.FX_BOX)
				{
					continue;
				}

				c.gameObject.SetActive(false);
				units.Add(c.gameObject);
			}

			if(units.Count > 0)
			{
				fromUnit = units[Utils.RandomRange(0, units.Count - 1)];

				if(fromUnit != null)
				{
					fromUnit.SetActive(true);
				}
			}
		}
	}
}
