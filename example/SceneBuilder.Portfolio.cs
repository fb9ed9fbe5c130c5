// The example's scene builder, portfolio part: the done button with its confirm overlay and the
// saving panel, the portfolio of saved drawings with its page prefab and tab options, and the
// title screen's reset as the portfolio panel.
using UnityEngine;

public partial class SceneBuilder
{
	public DoneButton doneButton;
	public GameObject confirmSaveOverlay;
	public GameObject portfolio;
	public SetupPortfolioGallery portfolioGallery;

	partial void BuildPortfolio()
	{
		// A string field that the scene serialises starts empty, not null.
		colouringManager.latestThumbnailPath = string.Empty;

		// The done button slides up into view while painting; it switches back to the title.
		GameObject done = Child(paintingPanel.gameObject, "DoneButton");
		done.AddComponent<BoxCollider>();
		doneButton = done.AddComponent<DoneButton>();
		doneButton.nextPanel = titlePanel;
		doneButton.savingPanel = titleScreen.SavingPanel;
		doneButton.tween = done.AddComponent<TweenPosition>();
		doneButton.tween.from = new Vector3(300f, -800f, 0f);
		doneButton.tween.to = new Vector3(300f, -600f, 0f);
		doneButton.tween.enabled = false;
		done.transform.localPosition = doneButton.tween.from;

		// Asked for a modified new picture: yes saves it, no drops it; either goes on and hides the overlay.
		confirmSaveOverlay = Child(paintingPanel.gameObject, "ConfirmSaveOverlay");
		confirmSaveOverlay.SetActive(false);
		doneButton.confirmSaveOverlay = confirmSaveOverlay;
		foreach (string answer in new[] { "Yes", "No" }) {
			GameObject button = PortfolioButton(confirmSaveOverlay, answer, fingerPainting, answer == "Yes" ? "SaveImageOnDisableTrue" : "SaveImageOnDisableFalse");
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(doneButton, "ExecuteSwitchMenuSecondary"));
			UIButtonActivateNew dismiss = button.AddComponent<UIButtonActivateNew>();
			dismiss.target = confirmSaveOverlay;
			dismiss.state = false;
		}

		// The portfolio on the title screen, opened from the nav bar's tab (shown once drawings are
		// saved): a scroll of saved drawings centred on one page, and its done button.
		portfolio = Child(titlePanel.gameObject, "Portfolio");
		portfolio.SetActive(false);
		portfolio.AddComponent<UIPanel>();
		GameObject scroll = Child(portfolio, "PortfolioScroll");
		scroll.AddComponent<UIScrollView>();
		GameObject grid = Child(scroll, "PortfolioGrid");
		grid.AddComponent<UIGrid>().cellWidth = 500f;
		grid.AddComponent<UICenterOnChild>();
		portfolioGallery = grid.AddComponent<SetupPortfolioGallery>();
		portfolioGallery.portfolioSetup = titleScreen;
		portfolioGallery.portfolioPagePrefab = PortfolioPagePrefab();
		GameObject open = Child(titleScreen.navBar.transform.GetChild(0).gameObject, "OpenPortfolio");
		open.AddComponent<BoxCollider>();
		open.AddComponent<UIButtonActivateNew>().target = portfolio;
		GameObject close = Child(portfolio, "ClosePortfolio");
		close.AddComponent<BoxCollider>();
		UIButtonActivateNew hide = close.AddComponent<UIButtonActivateNew>();
		hide.target = portfolio;
		hide.state = false;

		// The title screen is the portfolio panel: each time it shows, the line art list and the
		// drawer go back to their start.
		PortfolioPanel reset = titlePanel.gameObject.AddComponent<PortfolioPanel>();
		reset.newPicturePanels = lineArtPanel;
		reset.drawerPanel = titlePanel.transform.Find("DrawerScroll").gameObject;
		reset.drawerPanelDoneButton = close;
	}

	/// <summary>
	/// A page: its frame, the "Thumbnail", the tab that opens onto the options (save to the gallery,
	/// print, delete), the platform tabs and the overlay shown once saved to the gallery.
	/// </summary>
	GameObject PortfolioPagePrefab()
	{
		GameObject item = Child(prefabs, "PortfolioPage");
		item.layer = nguiLayer;
		item.AddComponent<UITexture>().width = 400;
		item.AddComponent<BoxCollider>();
		PortfolioPage page = item.AddComponent<PortfolioPage>();
		UITexture thumbnail = Child(item, "Thumbnail").AddComponent<UITexture>();
		thumbnail.width = 400;
		thumbnail.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		page.paintingPanel = paintingLoader;
		page.portfolioPanel = titlePanel.gameObject;
		page.portfolioManagement = titleScreen;

		page.closedTab = PortfolioButton(item, "ClosedTab", page, "OpenTab");
		page.openedTab = PortfolioButton(item, "OpenedTab", page, "CloseTab");
		page.openedTab.SetActive(false);
		TweenPosition slide = page.openedTab.AddComponent<TweenPosition>();
		slide.to = new Vector3(0f, 120f, 0f);
		slide.duration = 0.3f;
		slide.enabled = false;
		page.tabBack = Child(item, "TabBack");
		TweenScale grow = page.tabBack.AddComponent<TweenScale>();
		grow.from = new Vector3(0f, 1f, 1f);
		grow.duration = 0.3f;
		grow.enabled = false;
		grow.onFinished.Add(new EventDelegate(page, "EnableTabOptions"));
		page.tabBack.transform.localScale = grow.from;
		PortfolioButton(page.tabBack, "SaveToGallery", page, "SaveToCameraRoll").SetActive(false);
		PortfolioButton(page.tabBack, "Print", page, "PrintImage").SetActive(false);
		PortfolioButton(page.tabBack, "Delete", page, "DeleteItem").SetActive(false);
		page.androidTab = Child(item, "AndroidTab");
		page.iosTab = Child(item, "IOSTab");
		page.savedOverlay = Child(item, "SavedOverlay");
		page.savedOverlay.SetActive(false);
		return item;
	}

	GameObject PortfolioButton(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}
}
