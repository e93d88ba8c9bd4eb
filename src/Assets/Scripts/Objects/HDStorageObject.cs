using UnityEngine;
using System.Collections.Generic;

// A pool of one prefab (missiles, effects): made once, inactive, under a parent; GetStorageObject hands out the next
// free one (or, when all are in use, the one handed out longest ago). The caller activates and places it.
public class HDStorageObject : MonoBehaviour
{
	private List<GameObject> m_vObjects = new List<GameObject>();
	private int m_nIndex = -1;

	public void Initialize(string prefabPath, Transform parent, int count)
	{
		Object prefab = Resources.Load(prefabPath);
		if (prefab == null)
		{
			Debug.Log("HDStorageObject : no prefab " + prefabPath);
			return;
		}
		for (int i = 0; i < count; i++)
		{
			GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			if (obj == null)
				continue;
			obj.transform.parent = parent;
			obj.SetActive(false);
			m_vObjects.Add(obj);
		}
	}

	public GameObject GetStorageObject()
	{
		if (m_vObjects.Count == 0)
			return null;
		for (int n = 0; n < m_vObjects.Count; n++)
		{
			m_nIndex = (m_nIndex + 1) % m_vObjects.Count;
			if (m_vObjects[m_nIndex] != null && !m_vObjects[m_nIndex].activeSelf)
				return m_vObjects[m_nIndex];
		}
		m_nIndex = (m_nIndex + 1) % m_vObjects.Count;
		return m_vObjects[m_nIndex];
	}
}
