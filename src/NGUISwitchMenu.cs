/*
 * Switches between NGUI panels on click, keeping one static history shared by all instances. A
 * forward switch disables the layer's UI camera, optionally waits delay seconds, records the panel
 * being left, shows nextPanel, hides the old panel unless told not to, and then re-enables the
 * camera. goBack instead pops the last recorded panel and shows it in place of the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUISwitchMenu : MonoBehaviour {

	public static List<UIPanel> panelHistory = new List<UIPanel>();
	
	public bool clearHistory = false;
	public bool goBack = false;	// over-ride all public options and change panel back to the last in the list.
	public bool addThisMenuToHistory = true;
	public bool stopDialogue = true;
	public bool leaveThisMenuActive = false;
	
	public UIPanel currentPanel = null;
	public UIPanel nextPanel;
	public float delay = 0.0f;
	
	public virtual void OnClick()
	{
		if (stopDialogue)
		{
			NGUITools.StopDialog();
		}
		
		ExecuteSwitchMenu();
	}
	
	public virtual void ExecuteSwitchMenu() {
		if (goBack)
		{
			GoBack();
		}
		else
		{
			UICamera uiCamera = UICamera.FindCameraForLayer(gameObject.layer);
			// The camera stays off until GoForward finishes and turns it back on.
			uiCamera.enabled = false;
		
			StartCoroutine(GoForward(uiCamera, delay));
		}
	}
	
	public static UIPanel FindPanelShownInPanelToolInParents(GameObject go)
	{
		if (go == null) return null;
		UIPanel p = go.GetComponent<UIPanel>();
		
		if (p == null)
		{
			// Parents whose panel has showInPanelTool off are skipped and the walk goes on; a
			// panel on go itself is returned regardless of that flag.
			for (Transform t = go.transform.parent; t != null && p == null; t = t.parent)
			{
				p = t.gameObject.GetComponent<UIPanel>();
				
				if (p && !p.showInPanelTool) p = null;
			}
		}
		return p;
	}
		
	public IEnumerator GoForward(UICamera cameraToReEnable, float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		
		// Without an assigned currentPanel, the panel to hide is found from this object's
		// hierarchy.
		UIPanel panelToHide = (currentPanel == null) ? FindPanelShownInPanelToolInParents(gameObject) : currentPanel;
		if (addThisMenuToHistory)
		{
		panelHistory.Add(panelToHide);
		}
		
		if (clearHistory)
		{
			// Every recorded panel except nextPanel, including the one just added, is hidden
			// before the history is emptied.
			foreach(UIPanel p in panelHistory)
			{
				if (p != nextPanel)
				{
					p.gameObject.SetActive(false);
					p.Refresh();
				}
			}
			panelHistory.Clear();
		}
		
		nextPanel.gameObject.SetActive(true);
		
		if (!leaveThisMenuActive)
		{
			panelToHide.gameObject.SetActive(false);
		}
		panelToHide.Refresh();
		nextPanel.Refresh();
		
		cameraToReEnable.enabled = true;
	}
	
	private void GoBack()
	{
		UIPanel panelToHide = (currentPanel == null) ? FindPanelShownInPanelToolInParents(gameObject) : currentPanel;
		int historyLast = panelHistory.Count - 1;
		// Expects at least one recorded panel.
		UIPanel lastPanel = panelHistory[historyLast];
		panelHistory.RemoveAt(historyLast);
		
		lastPanel.gameObject.SetActive(true);
		panelToHide.gameObject.SetActive(false);
		lastPanel.Refresh();
		panelToHide.Refresh();
	}

}
