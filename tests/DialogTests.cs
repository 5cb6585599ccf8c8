using UnityEngine;
using Xunit;

public class DialogTests
{
	/// <summary>
	/// Two level 10 blocks of color 4 sit side by side at (0,4) and (1,4), so a tap on either
	/// reaches the level 10 merge dialog.
	/// </summary>
	static void Whites()
	{
		Game.Board("01010 10101 01010 10101 01010");
		Game.Block(0, 4, 4, 10);
		Game.Block(1, 4, 4, 10);
	}

	[Fact]
	public void Level_ten_merge_asks_and_yes_merges()
	{
		Host h = Game.Playing();
		Whites();
		h.Run("tap 0 4");
		string s = h.Run("wait 10");
		Assert.Contains("dialog_text: Do you collect level10 blocks?", s);
		Assert.Contains("cursorx1", s);
		h.Run("press main_cont.push_dialog_yes");
		s = h.Run("wait 150");
		Assert.DoesNotContain("cursorx", s);
		// Cells are indexed x + y * 5 on the 5-wide board, so (0,4) is index 20.
		blockdata b = data_cont.save1.nowplay.block[0 + 4 * 5];
		Assert.Equal(11, b.level);
		Assert.Equal(5, b.color);
		// Merging two level 10 blocks gives one level 11 block holding both populations: 2 ×
		// level_limit[10].
		Assert.Equal(2 * data_cont.level_limit[10], b.population);
		Assert.Equal(pmode.PMODE_PLAY, play_cont.inst.playmode);
	}

	[Fact]
	public void Lone_block_is_bombed_with_a_mayor_mark()
	{
		Host h = Game.Playing();
		Game.Board(Game.PAIR);
		h.Run("tap 2 2");
		string s = h.Run("wait 10");
		Assert.Contains("dialog_text: Do you delete this block? / (by consumes a mayor mark)", s);
		Assert.Contains("cursorx1", s);
		h.Run("press main_cont.push_dialog_yes");
		s = h.Run("wait 3");
		Assert.Contains("bom1x1", s);
		Assert.DoesNotContain("cursorx", s);
		s = h.Run("wait 60");
		// The bomb uses one of the 3 starting mayor marks and counts as a turn, yet the cell is
		// refilled and no cell is left empty.
		Assert.Equal(2, data_cont.save1.nowplay.mayor_pow);
		Assert.Contains("text_mayor: 2", s);
		Assert.Equal(1, data_cont.save1.nowplay.turn);
		Assert.Equal(1, data_cont.save1.nowplay.block[2 + 2 * 5].color);
		Assert.All(data_cont.save1.nowplay.block, b => Assert.True(b.exist));
	}

	[Fact]
	public void No_in_the_delete_and_level_ten_dialogs_goes_back_to_play_unchanged()
	{
		Host h = Game.Playing();
		Whites();
		// (0,4) opens the level 10 merge dialog and (2,2) the delete dialog; "no" in each must
		// leave turn, marks and both blocks as they were.
		foreach (string cell in new[] { "tap 0 4", "tap 2 2" }) {
			h.Run(cell);
			h.Run("wait 2");
			h.Run("press main_cont.push_dialog_no");
			string s = h.Run("wait 3");
			Assert.Equal(main_mode.play, main_cont.inst.mode);
			Assert.Equal(pmode.PMODE_PLAY, play_cont.inst.playmode);
			Assert.DoesNotContain("cursorx", s);
			Assert.Equal(10, data_cont.save1.nowplay.block[0 + 4 * 5].level);
			Assert.Equal(4, data_cont.save1.nowplay.block[1 + 4 * 5].color);
			Assert.Equal(0, data_cont.save1.nowplay.turn);
			Assert.Equal(3, data_cont.save1.nowplay.mayor_pow);
		}
	}

	[Fact]
	public void Main_menu_opens_in_play_closes_restarts_and_reviews()
	{
		Host h = Game.Playing();
		Game.Board(Game.PAIR);
		h.Run("tap 2 2");
		h.Run("press main_cont.open_main_menu");
		// Asking for the menu while the delete dialog is up keeps the dialog mode.
		Assert.Equal(main_mode.dialog_delete, main_cont.inst.mode);
		h.Run("wait 2");
		h.Run("press main_cont.push_dialog_no");
		h.Run("wait 3");
		Assert.Contains("menus [menu_main]", h.Run("press main_cont.open_main_menu"));
		Assert.Contains("url: https://", h.Run("press menu_main.push_review"));
		h.Run("press menu_main.close_menu");
		Assert.Contains("mode play", h.Run("wait 31"));

		h.Run("press main_cont.open_main_menu");
		h.Run("press menu_main.push_restart");
		string s = h.Run("wait 40");
		Assert.Contains("dialog_text: Do you start over from beginning?", s);
		h.Run("press main_cont.push_dialog_no");
		Assert.Contains("mode play", h.Run("wait 2"));

		// Turn is raised above zero so that its reset to 0 after confirming the restart can be
		// seen.
		data_cont.save1.nowplay.turn = 5;
		h.Run("press main_cont.open_main_menu");
		h.Run("press menu_main.push_restart");
		h.Run("wait 33");
		h.Run("press main_cont.push_dialog_yes");
		s = h.Run("wait 25");
		Assert.Contains("mode select", s);
		Assert.Contains("select_text: Select Picture", s);
		Assert.Equal(0, data_cont.save1.nowplay.turn);
		// Answering no on the picture selection still ends in play, on picture 1.
		h.Run("press main_cont.push_dialog_no");
		s = h.Run("wait 200");
		Assert.Equal(1, data_cont.save1.nowplay.pic);
		Assert.Equal(pmode.PMODE_PLAY, play_cont.inst.playmode);
	}
}
