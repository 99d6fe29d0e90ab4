using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The gem shop, with the billing stand-in set to paid: the receipt reaches the server stand-in and the user's gems rise.
public class ShopTests
{
	/// <summary>
	/// Sends the handler to the scene object of that name, then steps a fixed number of frames,
	/// since the predicate is always false. The default of 150 lets a newly opened screen settle,
	/// and a smaller count is used where only a small box follows. GameObject.Find returns null for
	/// a missing object, so a wrong name makes this throw.
	/// </summary>
	static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	[Fact]
	public void APaidGemPurchaseIsFinishedOnTheServerAndTheGemsRise()
	{
		// the user as the server's login writes it (known by the device id), with a shop row as the server hands it to the client's shop table
		var shop = new JsonObject {
			["id"] = "1", ["shop_id"] = "1", ["name"] = "gems", ["description"] = "", ["price"] = "120", ["discount_price"] = "120", ["count"] = "10", ["extra_count"] = "2",
			["product_key"] = "gem10", ["start_date"] = "2000-01-01 00:00:00", ["end_date"] = "2100-01-01 00:00:00", ["is_discount"] = "0", ["asset_bundle_name"] = "", ["item_type"] = "0" };

		using (var server = Seeded.Server(new JsonObject(), new JsonObject { ["shop"] = new JsonArray(shop) }, out string data, out _)) {
			try {
				// Set before Boot so the purchase started from the shop finds it. Its productId
				// equals the seeded row's product_key, gem10.
				InAppBilling.TestPurchaseInfo = "{\"productId\":\"gem10\"}";
				Game.Boot(server.Url, data);
				Game.ToMainMenu();
				long before = gv.Instance.My.Crystal;
				Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
				Tap("Menu_Shop", "onClick_BuyJem");
				Tap("JemItem", "onClick_JemItem", 30);
				// Confirms the purchase. The 12 expected in the result and in the crystal count is
				// the row's count 10 plus its extra_count 2.
				UniqueComponent<MessageBox>.Instance.onClick_Yes();
				Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Label_Menu_Shop_Jem_Buy_Result gems 12", 600));
				Assert.Contains(server.Log, l => l.Contains("/finish_bridge_transaction") && l.EndsWith("-> 0"));
				Assert.Equal(before + 12, gv.Instance.My.Crystal);
			} finally {
				// Cleared in finally so a failing assertion cannot leave the static purchase set
				// for the tests that run after this one.
				InAppBilling.TestPurchaseInfo = null;
			}
		}
	}
}

// Gem exchange: gems for an item, at the sale price inside a sale window; too few gems are refused.
public class GemExchangeTests
{
	// GameEnum.Item 9: Material; the item's master id is 7
	static JsonObject Exchange(string price, string salePrice, JsonArray saleDates)
	{
		// One gem_exchange row giving 5 of master id 7. The price fields stay strings, as seeded.
		// An empty saleDates makes price apply: 100 gems become 70. A window around now makes
		// sale_price apply instead: 25 gems become 5.
		return new JsonObject { ["id"] = "1", ["price"] = price, ["sale_price"] = salePrice, ["count"] = "5", ["is_pack"] = "0", ["item_name"] = "potion", ["asset_name"] = "",
			["rarity"] = "1", ["icon_background"] = "0", ["item_type"] = "9", ["master_id"] = "7", ["sale_date"] = saleDates };
	}

	/// <summary>
	/// Reads a result label of the exchange menu by its child path.
	/// </summary>
	static string Label(string path) { return GameObject.Find("Menu_Shop_GemExchange").transform.Find(path).GetComponent<UILabel>().text; }

	static void ExchangeFirstRow()
	{
		// Selects the first exchange row found under the menu. The few frames before execute let
		// the selection take effect.
		GameObject.Find("Menu_Shop_GemExchange").GetComponentInChildren<UI_ShopGemExchangeItem>().onClick_GemExchangeItem();
		Game.StepUntil(() => false, 5);
		Seeded.Tap("Menu_Shop_GemExchange", "onClick_Execute");
	}

	[Fact]
	public void ExchangingGemsForAnItemChangesTheCounts()
	{
		// 100 gems, price 30, no sale window. The result labels trace 100 to 70 gems and 0 to 5
		// items.
		using (var server = Seeded.Server(new JsonObject { ["crystal"] = 100 }, new JsonObject { ["gem_exchange"] = new JsonArray(Exchange("30", "20", new JsonArray())) }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
			Seeded.Tap("TutorialMessageBox", "onClick_Window"); // the shop's explanation, read
			// each box's count under its own box's text (no materia, the one bike)
			Assert.Equal("Label_Menu_Custom_ChangeMateria_MateriaBox_Value 0 0", GameObject.Find("Menu_Shop").transform.Find("materiaPossession").GetComponent<UILabel>().text);
			Assert.Equal("Label_Menu_Custom_BikeBoxNum 1 0", GameObject.Find("Menu_Shop").transform.Find("bikePossession").GetComponent<UILabel>().text);
			Seeded.Tap("Menu_Shop", "onClick_GemExchange");
			Assert.Equal("0", GameObject.Find("Menu_Shop_GemExchange").GetComponentInChildren<UI_ShopGemExchangeItem>().transform.Find("possessionCount").GetComponent<UILabel>().text);
			ExchangeFirstRow();
			Assert.Contains(server.Log, l => l.Contains("/gem_exchange_item") && l.EndsWith("-> 0"));
			Assert.Equal("100", Label("resultPossessionGemValue"));
			Assert.Equal("70", Label("resultPossessionGemResultValue"));
			Assert.Equal("0", Label("resultPossessionItemValue"));
			Assert.Equal("5", Label("resultPossessionItemResultValue"));
			Assert.Equal(70, gv.Instance.My.Crystal);

			Seeded.Tap("Menu_Shop_GemExchange", "onClick_ResultConfirm");
			Assert.Equal("5", GameObject.Find("Menu_Shop_GemExchange").GetComponentInChildren<UI_ShopGemExchangeItem>().transform.Find("possessionCount").GetComponent<UILabel>().text);
			// the user had none of it: the material box lists the new row by the exchange's item name
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
			Seeded.Tap("TutorialMessageBox", "onClick_Window");
			Seeded.Tap("Menu_Custom_ChangeEquip", "onClick_ItemBox");
			Assert.Equal("potion", GameObject.Find("Menu_Custom_TopMaterial").GetComponentInChildren<UI_SelectMaterialItem>().transform.Find("name").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void AnExchangeOnSaleCostsTheSalePriceAndOneWithTooFewGemsIsRefused()
	{
		// A window from a day ago to Seeded.Later. With 25 gems, the first exchange costs the sale
		// price 20 and leaves 5, too few for a second.
		var sale = new JsonArray(new JsonObject { ["sale_start_date"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), ["sale_end_date"] = Seeded.Later });
		using (var server = Seeded.Server(new JsonObject { ["crystal"] = 25 }, new JsonObject { ["gem_exchange"] = new JsonArray(Exchange("30", "20", sale)) }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
			Seeded.Tap("Menu_Shop", "onClick_GemExchange");
			ExchangeFirstRow();
			Assert.Equal("5", Label("resultPossessionGemResultValue"));

			Seeded.Tap("Menu_Shop_GemExchange", "onClick_ResultConfirm");
			ExchangeFirstRow();
			// The refused second exchange changes nothing stored: the state still holds 5 gems and
			// one item row of count 5.
			Assert.Equal("Error_Crystal_Not_Enough", Seeded.Message());
			Assert.Equal(5, (long)Seeded.Record(state)["user"]["crystal"]);
			Assert.Equal("5", Seeded.Record(state)["tables"]["user_item"][0]["count"].ToString());
		}
	}
}
