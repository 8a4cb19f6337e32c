using UnityEngine;

namespace Calretro.Game.Singleton
{
	/// <summary>
	/// One instance of T kept across scene loads; a later one destroys its own object.
	/// </summary>
	public class SingleDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T instance;

		public void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}

			instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
	}
}
