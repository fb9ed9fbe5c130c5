using UnityEngine;

public class WheelItemController : MonoBehaviour 
{
	
	public GameObject wheelSpokePrefab;
	
	private int itemCount;
	public Transform[] childButtons;
	public GameObject colourButtonRoot;
	public GameObject spokeRoot;
	public GameObject[] spokes;

	public WheelSelectorRotate wheelSelectorRotate;
	private bool isStarted;
	/// <summary>
	/// There are 11 slots, each 360/11 ≈ 32.73 degrees wide.
	/// </summary>
	int slotCount = 11; // 10 items, +1

	private bool isInitialUpdate = true;

	public float fractionalRot;

	int slotOffset = -1;

	void Start()
	{
		spokes = new GameObject[slotCount];

		for (int ii = 0; ii < slotCount; ii++)
        {
			float spokeRot = 360f / slotCount;

			GameObject newSpoke = NGUITools.AddChild(spokeRoot, wheelSpokePrefab);
            newSpoke.name = "Spoke" + ii.ToString("000");
			// Spoke ii sits at -32.73*ii degrees; for example, spoke 3 sits at about -98.18.
			newSpoke.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-spokeRot*ii));
			newSpoke.transform.localPosition += Vector3.forward * -270; // force to front by theory, though should be unnecessary

			spokes[ii] = newSpoke;
        }



		// create a list of the buttons available

		itemCount = colourButtonRoot.transform.childCount;
		childButtons = new Transform[itemCount];

		for (int ii = 0; ii < itemCount; ii++)
		{
            string buttonName = "Button" + ii.ToString("000");
            // Buttons must be named Button000, Button001 and so on without gaps, one per child of
            // colourButtonRoot.
            childButtons[ii] = colourButtonRoot.transform.Find(buttonName);

			UIToggle uiChild = childButtons[ii].GetComponentsInChildren<UIToggle>(true)[0];
			
			if (!uiChild)
			{
                Debug.LogError("Why no checkbox on " + buttonName);
			}
		}

		// Buttons are later moved into the spokes. Any button not on a spoke stays under this
		// hidden root.
		colourButtonRoot.SetActive(false); // hide colour buttons which are placed in wheel
		isStarted = true;
	}

	void OnEnable()
	{
		// On the next Update the offset cannot match, so all spokes are refilled.
		isInitialUpdate = true;

		//this hack will make sure we don't do the fractional area of the rotation
		slotOffset = -99999; // force refresh
	}

	void OnInitialUpdate()
	{
      
	}

	void Update()
	{
		int slotOffsetUpdate = wheelSelectorRotate.offsetNumber;
		float wheelRot = wheelSelectorRotate.totalRot;

		if (isInitialUpdate)
		{
			OnInitialUpdate();
		}

		// too expensive to run per frame
		if (slotOffset != slotOffsetUpdate)
		{
			int catches = 0;

			int begin = slotCount-1;
			int finish = 0; // 10 spokes, but we have 11, because going up is harder than going down
			int increment = -1;


			// A one-slot increase is walked from spoke 0 upward. Any other change walks down from
			// spoke 10 to spoke 1 and leaves spoke 0 as it is.
			if (slotOffset - slotOffsetUpdate == -1) //reverse direction - work from other direction to move of 1 slot
			{
				begin = 0;
				finish = spokes.Length; // 10 spokes, but we have 11, because going up is harder than going down
				increment = 1;
			}

			// Each spoke returns its current button to colourButtonRoot and then takes the button
			// at realIndex.
			for (int ii = begin; ii!= finish; ii+=increment) // iterate over all 11 slot even though we have 10 items
			{
				Transform empty_holder = spokes[ii].transform.GetChild(0);
			
				if (empty_holder.childCount>0)
				{
					Transform empty_child = empty_holder.GetChild(0);

					if (empty_child)
					{
						empty_child.transform.parent = colourButtonRoot.transform;
						catches++;
					}
				}

				// fetch the trainling number on the spoke

				int realIndex = NGUIMath.RepeatIndex(slotOffsetUpdate+ii, itemCount);

				// RepeatIndex wraps the index; for example, offset 8 with ii 5 and 10 items gives
				// 3. A Transform has one parent, so a button chosen for two spokes ends up on the
				// last one visited.
				Transform realChild = childButtons[realIndex];
				realChild.parent = empty_holder.transform;

				realChild.localPosition = Vector3.zero;
				realChild.localRotation = Quaternion.identity;
				realChild.localScale = Vector3.one;

			}

			// close loop
			UIPanel panel = UIPanel.Find(transform);
			// Reparented widgets are only redrawn after the panel refreshes.
			panel.Refresh();

			slotOffset = slotOffsetUpdate;

		}

		// animate actual rotation from part to full done here
		float degreesPerSlot = 360f/slotCount;
		// Whole slots are handled by moving buttons, so the spoke root turns only within one slot.
		// For example, wheelRot 100 gives 100 - 98.18 = 1.82 degrees.
		fractionalRot = Mathf.Repeat(wheelRot, degreesPerSlot); 

		spokeRoot.transform.localEulerAngles = new Vector3(0,0,fractionalRot);
	}
	
}
