/*
 * Turns stylus button events into painting-tool actions. Native code calls StylusInputReceived
 * with "command:count" strings, and Update maps keyboard keys to the same actions. These actions
 * nudge the brush-size slider, cycle tools, or switch to and from the eraser. Tools are selected
 * by sending OnClick to their objects, and StylusToolSelection calls SetCurrentTool or
 * SetCurrentMagicTool back, so the stored indices follow taps as well as stylus presses. Every
 * action except powering on does nothing unless a FingerPainting instance exists.
 */
using System;
using UnityEngine;

public class StylusInput : MonoBehaviour 
{
	/// <summary>
	/// The integer parsed in StylusInputReceived is cast straight to this enum, so 0 is
	/// StatusUpdate and 7 is PoweredOn.
	/// </summary>
	private enum StylusCommand
	{
		StatusUpdate,
		ThicknessUp,
		ThicknessDown,
		NextTool,
		SelectTipRightWayUp,
		SelectMagicTool,
		SelectEraserUpsideDown,
		PoweredOn
	};

	public UISlider brushSizeSlider;

	public Transform[] tools;
	public Transform currentTool;
	int currentToolIndex;

	public Transform eraserTool;

	public Transform magicTool;
	public Transform magicToolParent;
	public Transform currentMagicTool;
	int currentMagicToolIndex;

	public GameObject stylusUnlockOverlay;
	public static StylusInput Instance;

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void _startStylusListener();

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_startStylusListener();
		}

		AndroidJavaObject plugin = new AndroidJavaObject("com.android_stylus.StylusHandler");       
	}

	/// <summary>
	/// Records the tool only if it appears in tools; an unknown transform leaves both the index and
	/// currentTool unchanged.
	/// </summary>
	public void SetCurrentTool(Transform tool)
	{
		for(int i = 0; i < tools.Length; i++)
		{
			if(tools[i] == tool)
			{
				currentToolIndex = i;
				currentTool = tool;
			}
		}
	}

	public void SetCurrentMagicTool(Transform tool)
	{
		StylusToolSelection[] magicTools = magicToolParent.GetComponentsInChildren<StylusToolSelection>();
		for(int i = 0; i < magicTools.Length; i++)
		{
			if(magicTools[i].transform == tool)
			{
				currentMagicToolIndex = i;
				currentMagicTool = tool;
			}
		}
	}
	
	public void SelectThicknessUp( int pressCount = 1)
	{
		if(FingerPainting.instance)
		{
			// Each press step is 0.25, capped at 1 per call. For example, pressCount 3 adds 0.75
			// and pressCount 5 adds 1.
			brushSizeSlider.value += Mathf.Clamp(pressCount * 0.25f, 0f, 1f);
		}
	}
	
	public void SelectThicknessDown(int pressCount = 1)
	{
		if(FingerPainting.instance)
		{
			brushSizeSlider.value -= Mathf.Clamp(pressCount * 0.25f, 0f, 1f);
		}
	}

	public void SelectNextTool(int pressCount = 1)
	{
		if(FingerPainting.instance)
		{
			// Wraps around the tool list. For example, index 2 of 3 tools advanced by 2 lands on 4
			// % 3 = 1.
			currentToolIndex += pressCount;
			currentToolIndex %= tools.Length;
			tools[currentToolIndex].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

			currentTool = tools[currentToolIndex];
		}
	}
	
	public void SelectMagicTool()
	{
		if(FingerPainting.instance)
		{
			// Switches to the magic tool first if another tool is active, then steps to the next
			// magic child, wrapping back to the first.
			if(magicTool != currentTool)
			{
				magicTool.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}

			StylusToolSelection[] magicTools = magicToolParent.GetComponentsInChildren<StylusToolSelection>();
			currentMagicToolIndex++;
			currentMagicToolIndex %= magicTools.Length;

			magicTools[currentMagicToolIndex].transform.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			currentMagicTool = magicTools[currentMagicToolIndex].transform;
		}
	}
	
	public void SelectEraser()
	{
		if(FingerPainting.instance)
		{
			// The current tool is cached only when it is not an eraser, so repeated eraser
			// selections keep the tool that was active before the first one.
			if(currentTool && !currentTool.name.Contains("Eraser"))
			{
				Debug.Log ("Caching off current tool: " + currentTool.name);
				cachedTool = currentTool;
			}

			eraserTool.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	Transform cachedTool;

	public void EndEraser()
	{
		// Restores the cached tool once and clears it, so a second call does nothing.
		if( FingerPainting.instance && cachedTool != null)
		{
			cachedTool.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			cachedTool = null;
		}
	}

	public void IsPoweredOn()
	{
		Debug.Log ("Stylus detected. Unlocking all iap.");
		
		// The unlock overlay appears only the first time; ActivateStylusUnlock then stores the
		// flag that keeps it hidden.
		if(PlayerPrefs.GetInt("StylusUnlock", 0) == 0)
		{
			stylusUnlockOverlay.SetActive(true);
		}

		StoreIAPManager.Instance.ActivateStylusUnlock();
	}

	public void UnlockAllIAPs()
	{
		StoreIAPManager.Instance.ActivateStylusUnlock();
	}

	public void TimedOut()
	{

	}
	
	public void BatteryLow()
	{
		
	}

	public void StylusInputReceived(string input)
	{
		// Expects "command:count" with integer parts. For example, "1:0" means ThicknessUp with
		// pressCount 0, which is passed on as 1.
		string[] params1 = input.Split(new char[]{':'});
		int command = int.Parse(params1[0]);
		int pressCount = int.Parse(params1[1]);
		StylusCommand stylusCommand = (StylusCommand)command;
		Debug.Log ("Unity: Stylus input received: " + input);

		if(stylusCommand == StylusCommand.StatusUpdate)
		{

		}

		else if(stylusCommand == StylusCommand.ThicknessUp)
		{
			SelectThicknessUp(pressCount + 1);
		}

		else if(stylusCommand == StylusCommand.ThicknessDown)
		{
			SelectThicknessDown(pressCount + 1);
		}
		
		else if(stylusCommand == StylusCommand.NextTool)
		{
			Debug.Log ("Selecting Next Tool");
			SelectNextTool(pressCount + 1);
		}
		
		else if(stylusCommand == StylusCommand.SelectTipRightWayUp)
		{
			EndEraser();
		}
		
		else if(stylusCommand == StylusCommand.SelectMagicTool)
		{
			SelectMagicTool();
		}
		
		else if(stylusCommand == StylusCommand.SelectEraserUpsideDown)
		{
			SelectEraser();
		}
		
		else if(stylusCommand == StylusCommand.PoweredOn)
		{
			IsPoweredOn();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keyboard shortcuts mirror the stylus. Q to R raise thickness by 1 to 4 steps, and A to F
		// lower it. Z to V advance the tool by 1 to 4, and M, N, B and P trigger the magic tool,
		// eraser, end eraser and power on.
		if(Input.GetKeyDown(KeyCode.Q))
		{
			SelectThicknessUp(1);
		}
		if(Input.GetKeyDown(KeyCode.W))
		{
			SelectThicknessUp(2);
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			SelectThicknessUp(3);
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			SelectThicknessUp(4);
		}
		if(Input.GetKeyDown(KeyCode.A))
		{
			SelectThicknessDown(1);
		}
		if(Input.GetKeyDown(KeyCode.S))
		{
			SelectThicknessDown(2);
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			SelectThicknessDown(3);
		}
		if(Input.GetKeyDown(KeyCode.F))
		{
			SelectThicknessDown(4);
		}
		if(Input.GetKeyDown(KeyCode.Z))
		{
			SelectNextTool(1);
		}
		if(Input.GetKeyDown(KeyCode.X))
		{
			SelectNextTool(2);
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			SelectNextTool(3);
		}
		if(Input.GetKeyDown(KeyCode.V))
		{
			SelectNextTool(4);
		}
		if(Input.GetKeyDown(KeyCode.M))
		{
			SelectMagicTool();
		}
		if(Input.GetKeyDown(KeyCode.N))
		{
			SelectEraser();
		}
		if(Input.GetKeyDown(KeyCode.B))
		{
			EndEraser();
		}
		if(Input.GetKeyDown(KeyCode.P))
		{
			IsPoweredOn();
		}
		if(Input.GetKeyDown(KeyCode.Z))
		{
			StoreIAPManager.Instance.UnlockCruiseLine();
		}
	}
}
