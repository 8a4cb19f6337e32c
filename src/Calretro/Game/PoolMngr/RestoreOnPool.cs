/*
 * For each named child listed in units, Awake records the child's local position and rotation.
 * OnEnable puts the child back into that pose and parks an inactive clone of it under the same
 * root. OnDisable destroys the live child and activates the clone only if the child had been
 * active, so the next enable starts from an unused copy. SaveDatas must run before MakeCopy, or
 * the pose is the default zero.
 */
using UnityEngine;

namespace Calretro.Game.PoolMngr
{
	/// <summary>
	/// Wymusza na obiekcie zapisanie danych jak pozycja i rotacja aby podczas wyjmowania z pool objekt wskoczyl do ostatnio zapisanych danych
	/// </summary>
	public class RestoreOnPool : MonoBehaviour
	{
		public RestoreUnit[] units;

		public void OnEnable()
		{
			RestoreUnit u;
			for (int i = 0; i < units.Length; ++i)
			{
				u = units[i];
				if (u != null)
				{
					if (!u.MakeCopy(transform))
					{
						// Reached when no child matches the unit's name or instantiation returns
						// null.
						Debug.LogError(string.Format("RestoreUnit can't make copy: [{0}]", u.name));
					}
				}
			}
		}

		public void OnDisable()
		{
			OnRestoreUnit();
		}

		void OnRestoreUnit()
		{
			RestoreUnit u;
			for (int i = 0; i < units.Length; ++i)
			{
				u = units[i];
				if (u != null)
				{
					u.OnRestore();
				}
			}
		}

		public void Awake()
		{
			RestoreUnit u;
			for (int i = 0; i < units.Length; ++i)
			{
				u = units[i];
				if (u != null)
				{
					u.SaveDatas(transform);
				}
			}
		}
	}

	[System.Serializable]
	public class RestoreUnit
	{
		public string name;

		/// <summary>
		/// findUnit is the live child found at enable; saveUnit is the spare clone made from it.
		/// </summary>
		Transform findUnit;

		GameObject saveUnit;

		bool saveActiveUnit;

		Vector3 saveDataPos;

		Quaternion saveDataRot;

		public void OnRestore()
		{
			if (saveUnit != null)
			{
				saveUnit.SetActive(saveActiveUnit);
			}

			if (findUnit != null && findUnit.gameObject != null)
			{
				Object.Destroy(findUnit.gameObject);
			}
		}

		public bool MakeCopy(Transform root)
		{
			// Transform.Find looks up a direct child by name or a slash-separated path and returns
			// the first match.
			findUnit = root.Find(name);
			if (findUnit != null)
			{
				findUnit.localPosition = saveDataPos;
				findUnit.localRotation = saveDataRot;
				saveUnit = Object.Instantiate(findUnit.gameObject);
				if (saveUnit != null)
				{
					// The clone is made inactive right away, so the original's state is kept to
					// decide whether OnRestore shows it.
					saveActiveUnit = findUnit.gameObject.activeSelf;
					saveUnit.SetActive(false);
					saveUnit.transform.localPosition = saveDataPos;
					saveUnit.transform.localRotation = saveDataRot;
					saveUnit.transform.parent = root;
					saveUnit.name = findUnit.name;
					return true;
				}
			}

			return false;
		}

		public void SaveDatas(Transform root)
		{
			Transform u = root.Find(name);
			if (u != null)
			{
				saveDataPos = u.localPosition;
				saveDataRot = u.localRotation;
			}
		}
	}
}
