using UnityEngine;

// On the UIRoot: full-screen panels use panelHeight, ResetManualHeight restores the scene's own.
public class UIManager : MonoBehaviour {

	public static UIManager Instance;

	public InGameView inGameView;
	public int panelHeight = 1080;

	private UIRoot root;
	private int defaultHeight;

	void Awake ()
	{
		Instance = this;
		root = GetComponent<UIRoot> ();
		defaultHeight = root.manualHeight;
	}

	public void SetManualHeight ()
	{
		root.manualHeight = panelHeight;
	}

	public void ResetManualHeight ()
	{
		root.manualHeight = defaultHeight;
	}
}
