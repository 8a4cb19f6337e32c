/*
 * Coin total held on the one instance that SingleDontDestroy's Awake keeps.
 */
using Calretro.Game.Singleton;

namespace Calretro.Game.SaveDatas.Shop
{
	public class ShopManager : SingleDontDestroy<ShopManager>
	{
		public int allCollectedCoints;
	}
}
