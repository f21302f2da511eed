/*
 * Places pooled decal objects at a fixed height and reuses the first free holder. That holder is
 * freed after a delay. Other code reaches the pool through the static instance set in Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class DecalPool : MonoBehaviour
{
	void Awake()
	{
		instance = this;
	}
	
	public void SetDecal(Vector3 position, float resetTime)
	{
		if(onlyOnHighEndDevices && UtilScript.isShittyDevice())
			return;
		
		// When every holder is in use, the request is dropped and the pool does not grow.
		int index = GetDecal();
		
		if(index != -1)
		{
			position.y = defaultY;
			decals[index].isUsed = true;
			decals[index].holder.transform.position = position;
			StartCoroutine(decals[index].DoReset(resetTime));
			
		}
	}
	
	private int GetDecal()
	{
		for(int index = 0; index < decals.Length; index++)
		{
			if(decals[index].isUsed == false)
			{
				return index;
			}
		}
		
		return -1;
	}
	
	public static DecalPool instance;

	public float defaultY;

	public DecalHolder[] decals;
	
	public bool onlyOnHighEndDevices = false;

	[Serializable]
	public class DecalHolder
	{
		public IEnumerator DoReset(float time)
		{
			yield return new WaitForSeconds(time);
			isUsed = false;
		}

		public GameObject holder;

		public bool isUsed;
	}
}
