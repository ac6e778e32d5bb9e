/*
 * Keeps deactivated clones of a prefab for reuse: Create pre-builds inactive copies, NewItem hands
 * out the first inactive one or grows the list with a new active clone, and RemoveItem only
 * deactivates an object so a later NewItem can hand it out again.
 */
using UnityEngine;
using System.Collections.Generic;

// 비활성 복제본을 모아 두고 다시 쓰는 오브젝트 풀
[System.Serializable]
public class MemoryPool
{
	List<GameObject> items = new List<GameObject>();

	public void Create(GameObject original, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject obj = (GameObject)Object.Instantiate(original);
			obj.SetActive(false);
			items.Add(obj);
		}
	}

	public GameObject NewItem(GameObject original)
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Destroyed entries compare equal to null and are skipped, but they stay in the list.
			if (items[i] != null && !items[i].activeSelf)
			{
				items[i].SetActive(true);
				return items[i];
			}
		}
		GameObject obj = (GameObject)Object.Instantiate(original);
		obj.SetActive(true);
		items.Add(obj);
		return obj;
	}

	public void RemoveItem(GameObject obj)
	{
		obj.SetActive(false);
	}
}
