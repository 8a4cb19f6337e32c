using UnityEngine;

namespace Calretro.Game.Units.Enemys
{
	public class Enemy : MonoBehaviour
	{
		/// <summary>
		/// Name of an enemy's FX child.
		/// </summary>
		public const string FX_BOX = "FX_BOX";
	}
}
