/*
 * Tests the in-app purchase menu against a test store. A payment the store leaves unpaid changes
 * nothing. A completed one adds five mayor marks, sets the payment and ad flags, disables the
 * purchase button and writes save1.json. A stuck board either offers the purchase or ends the
 * game. Results are read from the static data_cont.save1, main_cont.inst and play_cont.inst.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// Opens the purchase menu on a game in play and returns the host so the test can keep sending
	/// commands.
	/// </summary>
	static Host Screen()
	{
		Host h = Game.Playing();
		Game.Menu(h, "open_iap_menu");
		return h;
	}

	[Fact]
	public void Purchase_goes_to_the_store_which_answers_unpaid()
	{
		Host h = Screen();
		Assert.Contains("text3: Purchase", h.Run("show"));
		string s = h.Run("press menu_iap.push_payment");
		Assert.Contains("store: purchase of mayor_mark asked, not paid", s);
		Assert.StartsWith("commands:", h.Run("press menu_iap.mayor_mark_payment"));
		h.Run("wait 30");
		Assert.False(data_cont.save1.flg_payment);
		// The unpaid answer must leave the mark count at the 3 the game holds before any purchase.
		Assert.Equal(3, data_cont.save1.nowplay.mayor_pow);

		// Where 5 more marks would pass 99, the button is disabled.
		h.Run("press menu_iap.close_menu");
		h.Run("wait 31");
		// 95 plus the 5 a purchase would add gives 100, so the store must not be reached.
		data_cont.save1.nowplay.mayor_pow = 95;
		Game.Menu(h, "open_iap_menu");
		Assert.DoesNotContain("store:", h.Run("press menu_iap.push_payment"));
	}

	[Fact]
	public void A_completed_purchase_grants_five_marks_removes_ads_and_is_saved()
	{
		Host h = Screen();
		h.Run("press menu_iap.push_payment");
		Store.CompletePurchase();
		string s = h.Run("wait 1");
		// The 3 marks held before plus the 5 granted give 8.
		Assert.Equal(8, data_cont.save1.nowplay.mayor_pow);
		Assert.True(data_cont.save1.flg_payment);
		Assert.True(data_cont.save1.flg_remove_ads);
		Assert.Contains("text_mayor: 8", s);
		Assert.Contains("text3: Purchased", s);
		Assert.Contains("log: saved", s);
		Assert.Contains("\"flg_payment\":true", File.ReadAllText(Path.Combine(Game.SaveDir, "save1.json")));
		Assert.False(Engine.objects.Find(g => g.name == "btn_iap").GetComponent<UnityEngine.UI.Button>().enabled);
		// A second completion report must leave the count at 8, so one purchase grants marks only
		// once.
		Store.CompletePurchase();
		Assert.Equal(8, data_cont.save1.nowplay.mayor_pow);
	}

	[Fact]
	public void Stuck_and_unpaid_asks_to_buy_and_only_a_purchase_plays_on()
	{
		// Each answer runs on a fresh game: "no" declines the dialog, "close" opens the menu and
		// leaves without paying, and "buy" completes the purchase, which is the only path back to
		// play.
		foreach (string answer in new[] { "no", "close", "buy" }) {
			Host h = Game.Playing();
			Stuck.Merge(h);
			string s = h.Run("wait 10");
			Assert.Contains("dialog_text: You can't collect block any more. / Will you purchase mayor?", s);
			if (answer == "no") {
				h.Run("press main_cont.push_dialog_no");
			}
			else {
				h.Run("press main_cont.push_dialog_yes");
				Assert.Contains("menus [menu_iap]", h.Run("wait 20"));
				if (answer == "buy") {
					h.Run("press menu_iap.push_payment");
					Store.CompletePurchase();
				}
				h.Run("press menu_iap.close_menu");
				h.Run("wait 31");
			}
			h.Run("wait 2");
			Assert.Equal(answer == "buy" ? main_mode.play : main_mode.gameover, main_cont.inst.mode);
			Assert.Equal(answer == "buy" ? 5 : 0, data_cont.save1.nowplay.mayor_pow);
		}
		// These checks see only the last pass, the "buy" case.
		Assert.Equal(pmode.PMODE_PLAY, play_cont.inst.playmode);
		Assert.Equal(1, data_cont.save1.nowplay.turn);
	}

	[Fact]
	public void Stuck_and_already_paid_ends_the_game()
	{
		Host h = Game.Playing();
		// With payment already recorded there is no dialog to wait for; game over must follow the
		// merge at once.
		data_cont.save1.flg_payment = true;
		Stuck.Merge(h);
		Assert.Equal(main_mode.gameover, main_cont.inst.mode);
	}
}
