// The shop, which the menu's Shop button opens: the table of items with its grid, the row prefab
// (background, icon, name and time labels, and the collider that takes the row's tap), the loading
// panel a purchase shows, and the back button.
using UnityEngine;
using static SceneKit;

public static class ShopScene
{
	public static void Build()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject root = Obj("UI Root");
		WindowManager windows = Obj("WindowManager", root).AddComponent<WindowManager>();
		windows.loadingPanel = Panel(root, "LoadingPanel");
		Label(windows.loadingPanel, "LoadingLabel", "加载中...");

		ShopController shop = Obj("ShopController", root).AddComponent<ShopController>();
		shop.tableViewController = Table<DORVARATableViewDataSource>(root, "ShopTable", 130f, ShopCell());
		Button(root, "BackBtn", "back_btn", shop, "BackToMenu");
	}

	static GameObject ShopCell()
	{
		GameObject cell = Template("ShopCell");
		ShopCellRender render = cell.AddComponent<ShopCellRender>();
		render.cellBg = cell.AddComponent<UISprite>();
		render.cellBg.spriteName = "shop_cell_bg";
		render.cellBg.height = 120;
		cell.AddComponent<BoxCollider>().size = new Vector3(600f, 120f, 1f);
		render.icon = Sprite(cell, "Icon", "shop_item_icon");
		render.nameLabel = Label(cell, "NameLabel");
		render.dictLabel = Label(cell, "DictLabel");
		return cell;
	}
}
