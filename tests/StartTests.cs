/*
 * Tests the start flow. A first run holds the title, then opens the three-page guide. A run from a
 * saved game goes to picture selection instead. The tests also cover guide paging and its close
 * button, closing the guide during play, which returns to play, and a new game filling every
 * block.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void Start_holds_the_title_then_opens_the_guide_on_a_first_run()
	{
		Host h = Game.Start();
		// At 60 frames the title must still show; the guide only appears after a further 30.
		Assert.Contains("mode title", h.Run("wait 60"));
		string s = h.Run("wait 30");
		Assert.Contains("menus [menu_howto]", s);
		Assert.Contains("page_text: 1/3", s);
	}

	[Fact]
	public void Start_after_the_guide_was_read_opens_the_picture_selection()
	{
		Host h = Game.Playing();
		// Game.Start reloads from SaveDir, so the restart sees the second save, with turn set to
		// 0.
		data_cont.Save();
		data_cont.save1.nowplay.turn = 0;
		data_cont.Save();
		h = Game.Start(Game.SaveDir);
		string s = h.Run("wait 90");
		Assert.Contains("mode select", s);
		Assert.Contains("select_text: Select Picture", s);
	}

	[Fact]
	public void Guide_pages_and_first_close_leads_to_the_selection()
	{
		Host h = Game.Start();
		// On a first run the close button stays hidden until the third page.
		Assert.DoesNotContain("btn_close", h.Run("wait 90"));
		// Each press is followed by a 2-frame wait, and both outputs are searched together for the
		// page text.
		Assert.Contains("page_text: 2/3", h.Run("press menu_howto.push_next") + h.Run("wait 2"));
		Assert.Contains("page_text: 1/3", h.Run("press menu_howto.push_prev") + h.Run("wait 2"));
		h.Run("press menu_howto.push_next");
		h.Run("wait 2");
		h.Run("press menu_howto.push_next");
		string s = h.Run("wait 2");
		Assert.Contains("page_text: 3/3", s);
		Assert.Contains("btn_close", s);
		h.Run("press menu_howto.close_menu");
		s = h.Run("wait 31");
		Assert.Contains("mode select", s);
		Assert.Contains("menus []", s);
		// Closing the first-run guide records flg_howto_first as 1.
		Assert.Equal(1, data_cont.save1.flg_howto_first);
	}

	[Fact]
	public void Guide_closed_later_goes_back_to_play()
	{
		Host h = Game.Playing();
		// Opened from play, the guide shows its close button from the first page.
		string s = Game.Menu(h, "open_howto_menu");
		Assert.Contains("menus [menu_howto]", s);
		Assert.Contains("btn_close", s);
		h.Run("press menu_howto.close_menu");
		Assert.Contains("mode play", h.Run("wait 31"));
	}

	[Fact]
	public void New_game_fills_the_board_and_starts_the_music()
	{
		Host h = Game.Playing();
		string s = h.Run("show");
		Assert.DoesNotContain(" . ", s);
		Assert.Contains("text_year: 2000", s);
		Assert.Contains("playing: sound/bgm01", s);
		Assert.Equal(0, data_cont.save1.nowplay.pic);
		Assert.All(data_cont.save1.nowplay.block, b => Assert.True(b.exist));
	}
}
