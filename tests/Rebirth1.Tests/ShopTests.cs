using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The gem shop, with the billing stand-in set to paid: the receipt reaches the server stand-in and the user's gems rise.
public class ShopTests
{
	static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	[Fact]
	public void APaidGemPurchaseIsFinishedOnTheServerAndTheGemsRise()
	{
		string data = Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N"));
		string state = data + ".state.json";
		// the user as the server's login writes it (known by the device id), with a shop row as the server hands it to the client's shop table
		EngineHost.DataPath = data;
		var shop = new JsonObject {
			["id"] = "1", ["shop_id"] = "1", ["name"] = "gems", ["description"] = "", ["price"] = "120", ["discount_price"] = "120", ["count"] = "10", ["extra_count"] = "2",
			["product_key"] = "gem10", ["start_date"] = "2000-01-01 00:00:00", ["end_date"] = "2100-01-01 00:00:00", ["is_discount"] = "0", ["asset_bundle_name"] = "", ["item_type"] = "0" };
		var user = new JsonObject { ["id"] = 1, ["user_id"] = "1", ["name"] = "", ["user_state"] = 1, ["icon"] = new JsonArray(new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" }) };
		var users = new JsonObject { [SystemInfo.deviceUniqueIdentifier] = new JsonObject { ["uuid"] = SystemInfo.deviceUniqueIdentifier, ["user"] = user, ["tables"] = new JsonObject { ["shop"] = new JsonArray(shop) } } };
		File.WriteAllText(state, new JsonObject { ["next_id"] = 1, ["users"] = users }.ToJsonString());

		using (var server = new GameServer(state)) {
			try {
				InAppBilling.Supported = true;
				InAppBilling.TestPurchaseInfo = "{\"productId\":\"gem10\"}";
				Game.Boot(server.Url, data);
				Game.ToMainMenu();
				long before = gv.Instance.My.Crystal;
				Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
				Tap("Menu_Shop", "onClick_BuyJem");
				Tap("JemItem", "onClick_JemItem", 30);
				UniqueComponent<MessageBox>.Instance.onClick_Yes();
				Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Label_Menu_Shop_Jem_Buy_Result", 600));
				Assert.Contains(server.Log, l => l.Contains("/finish_bridge_transaction") && l.EndsWith("-> 0"));
				Assert.Equal(before + 12, gv.Instance.My.Crystal);
			} finally {
				InAppBilling.Supported = false;
				InAppBilling.TestPurchaseInfo = null;
			}
		}
	}
}
