namespace Calretro.Game
{
	public static class Utils
	{
		/// <summary>
		/// Random integer from min to max, both included.
		/// </summary>
		public static int RandomRange(int min, int max)
		{
			return UnityEngine.Random.Range(min, max + 1);
		}
	}
}
