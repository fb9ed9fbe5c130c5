/*
 * Per-product names that StoreIAPManager reads by indexing inventory with an IAP enum value.
 */
using System;
using UnityEngine;

public class StoreInventory : MonoBehaviour
{
	public IAPInventoryItem[] inventory;
	bool initialized;
	
	void Update()
	{
	}

	[Serializable]
	public class IAPInventoryItem
	{
		public string name;
		public string iosName;
		public string googleplayName;
	}
}
