/*
 * Decides whether a tool is locked and shows the locked object to match. An IAP purchase from
 * validUnlocks unlocks it, or, with propertyOverride, a purchase from a property entry that
 * applies to the group; autoUnlock unlocks it anyway. The status is rechecked on enable, when the
 * store closes and when the group changes, and once unlocked it stays so. Clicks go to the locked
 * or unlocked object.
 */
using UnityEngine;

public class ToolUnlockControl : MonoBehaviour
{
	public bool autoUnlock;
	public GameObject unlocked;
	public GameObject locked;
	public bool checkAllForBlank;
	public StoreIAPManager.IAP[] validUnlocks;
	public ColouringManager.ColourPaletteGroup group;

	public bool propertyOverride;
	public PropertyDependentUnlock[] propertyUnlocks;

	bool isLocked = true;

	void OnEnable()
	{
		// With propertyOverride on and autoUnlock off, the first check waits for SetGroup or a
		// store close.
		if (autoUnlock || !propertyOverride)
		{
			UpdateStatus();
		}

		StoreIAPManager.StoreClosed += new StoreIAPManager.StoreClosedHandler(UpdateStatus);
	}

	void OnDisable()
	{
		StoreIAPManager.StoreClosed -= new StoreIAPManager.StoreClosedHandler(UpdateStatus);
	}

	public void SetGroup(ColouringManager.ColourPaletteGroup newGroup)
	{
		group = newGroup;
		UpdateStatus();
	}

	void UpdateStatus()
	{
		CheckLocked();
		locked.SetActive(isLocked);
	}

	public bool CheckLocked()
	{
		// Paid items are unlocked for life, so there is no point in doing repetitive IAP checks.
		// Hence, as long as any valid unlock is purchased, the tool stays unlocked.
		if (isLocked)
		{
			if (!propertyOverride)
			{
				foreach (StoreIAPManager.IAP validUnlock in validUnlocks)
				{
					if (StoreIAPManager.Instance.isPurchased(validUnlock))
					{
						isLocked = false;
					}
				}
			}
			else
			{
				foreach (PropertyDependentUnlock validPropertyUnlock in propertyUnlocks)
				{
					// An entry applies when its category equals group, or, with checkAllForBlank,
					// whenever the current picture's palette group is Blank.
					if (validPropertyUnlock.category == group || (checkAllForBlank && TypedSingleton<ColouringManager>.Instance.GetColouringInfo(FingerPainting.instance.pictureId).paletteGroup == ColouringManager.ColourPaletteGroup.Blank))
					{
						foreach (StoreIAPManager.IAP specificUnlock in validPropertyUnlock.specificUnlocks)
						{
							if (StoreIAPManager.Instance.isPurchased(specificUnlock))
							{
								isLocked = false;
							}
						}
					}
				}
			}

			if (this.autoUnlock)
			{
				isLocked = false;
			}

		}

		return isLocked;
	}

	/// <summary>
	/// Forces the tool unlocked; a later CheckLocked then skips every test and keeps it unlocked.
	/// </summary>
	public void OverrideLock()
	{
		isLocked = false;
		locked.SetActive(isLocked);
	}

   
	void OnClick()
	{
		if (isLocked)
		{
			locked.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			unlocked.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[System.Serializable]
	public class PropertyDependentUnlock {

		public ColouringManager.ColourPaletteGroup category;
		public StoreIAPManager.IAP[] specificUnlocks;
	}
}
