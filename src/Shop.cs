using UnityEngine;

/// <summary>
/// Base of the old lobby's shop pages (training, PVP ready, ...). A page registers itself with
/// UIShopManager in OnCreate; OnClick makes it the current page and puts it on the scene stack the
/// top bar's back button walks.
/// </summary>
public class Shop : MonoBehaviour
{
	/// <summary>
	/// How many pages have been created; the old lobby waits for all of them.
	/// </summary>
	public static int nShopCount = 0;

	public eShopType Type;
	public TweenAlpha Fadeout;

	protected GameObject root;

	protected virtual void Awake()
	{
		root = gameObject;
	}

	protected virtual void Start()
	{
		OnCreate();
		++nShopCount;
	}

	public virtual void OnCreate()
	{
	}

	public virtual void Show()
	{
		root.SetActive(true);
	}

	public virtual void Hide()
	{
		root.SetActive(false);
	}

	public virtual void OnClick()
	{
		UIShopManager shopManager = UIShopManager.Instance;
		if (shopManager.CurrentPage != null)
		{
			shopManager.CurrentPage.Hide();
		}

		shopManager.CurrentPage = this;
		shopManager.SceneStack.Push(this);
		Fadeout = UITopManager.Instance.FadeOut;
		UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_SHOP);
		Show();
	}
}
