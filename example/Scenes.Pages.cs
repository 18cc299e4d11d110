using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Launch (store ids and music volume), the empty HomePage, MapPage (level nodes, top buttons)
	/// and the global prefabs: the block layer, the star and the popups.
	/// </summary>
	static void RegisterPages()
	{
		Host.RegisterScene("Launch", () =>
		{
			var launch = Build.Node("LaunchPage").AddComponent<LaunchPageManager>();
			foreach (string store in new[] { "ios", "gp", "amazon" })
			{
				foreach (string product in new[] { "full_version", "all_content", "all_level", "no_ads" })
				{
					typeof(LaunchPageManager).GetField(store + "_" + product).SetValue(launch, store + "." + product);
				}
			}
			launch.bgVolume = 0.8f;
		});
		Host.RegisterScene("HomePage", () => { });
		Host.RegisterScene("MapPage", () =>
		{
			var page = Build.Node("MapPage").AddComponent<MapPageManager>();
			page.viewController = Build.Ui("MapView").gameObject.AddComponent<MapPageViewController>();
			int[] levels = { 1, 3, 4, 5, 6 };
			for (int i = 0; i < levels.Length; i++)
			{
				var node = Build.Button("Level" + levels[i], page.viewController.transform, null, -320 + i * 160, 0);
				Build.Image("Lock", node.transform);
				page.viewController.levelNodes.Add(node);
			}
			var canvas = Build.Ui("MapCanvas");
			page.uiController = canvas.gameObject.AddComponent<MapUIController>();
			page.uiController.topButtons.Add(Build.Ui("HomeBtn", canvas, -300, 300));
			page.uiController.topButtons.Add(Build.Ui("StoreBtn", canvas, 300, 300));
		});
		Host.RegisterPrefab("BlockLayer2", () => Build.FullScreen("BlockLayer2").gameObject);
		Host.RegisterPrefab("StarAnimImage", () => Build.Image("StarAnimImage").gameObject);
		Host.RegisterPrefab("IapPopUp", () => Popup<IapPopUp>("IapPopUp", p => Build.Button("BuyBtn", p.transform, p.OnBuyClick, 0, -100)));
		Host.RegisterPrefab("RateUsPopUp", () => Popup<RateUsPopUp>("RateUsPopUp", p => Build.Button("RateBtn", p.transform, p.OnRateClick, 0, -100)));
		Host.RegisterPrefab("PresentPopup", () => Popup<PresentPopupController>("PresentPopup", p => Build.Button("OpenBtn", p.transform, p.OnOpenClick, 0, -100)));
	}

	/// <summary>
	/// A popup prefab: its component, a full-screen background that stops taps behind it, its own
	/// button and a close button.
	/// </summary>
	static GameObject Popup<T>(string name, Action<T> button) where T : BasePopUp
	{
		var popup = Build.Ui(name).gameObject.AddComponent<T>();
		Build.FullScreen("Background", popup.transform);
		button(popup);
		Build.Button("CloseBtn", popup.transform, popup.OnCloseClick, 250, 200);
		return popup.gameObject;
	}
}
