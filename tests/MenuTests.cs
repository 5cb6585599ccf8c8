using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void Sound_settings_step_down_and_wrap_and_switch_the_music()
	{
		Host h = Game.Playing();
		string s = Game.Menu(h, "open_sound_menu");
		Assert.Contains("txt_bgm: ♫ BGM 1", s);
		// BGM volume for each setting 0 to 3; the playing line reports volume[v].
		float[] volume = { 0, 0.1f, 0.4f, 1 };
		// Each press steps the setting down by one and wraps 0 to 3, so from 3 four presses give
		// 2, 1, 0, 3.
		foreach (int v in new[] { 2, 1, 0, 3 }) {
			h.Run("press menu_sound.push_volume_se");
			Assert.Equal(v, data_cont.save1.volume_se);
			// The button sprite name carries the setting number.
			Assert.Equal("img_menu/m_icon48_" + v, Game.Find("btn_se").GetComponent<Image>().sprite.name);
			Assert.Contains("playing: sound/bgm01 volume " + volume[v], h.Run("press menu_sound.push_volume_bgm"));
			Assert.Equal(v, data_cont.save1.volume_bgm);
			Assert.Equal("img_menu/m_icon48_" + v, Game.Find("btn_bgm").GetComponent<Image>().sprite.name);
		}
		s = h.Run("press menu_sound.push_select");
		Assert.Contains("txt_bgm: ♫ BGM 2", s);
		Assert.Contains("playing: sound/bgm02 volume 1", s);
	}

	[Fact]
	public void Credits_contact_opens_a_mail_to_support()
	{
		Host h = Game.Playing();
		Game.Menu(h, "open_credit_menu");
		// The mail link is percent-encoded; unescaping it lets the plain field lines be matched.
		string s = Uri.UnescapeDataString(h.Run("press menu_credit.OpenMailer"));
		Assert.Contains("url: mailto:support@mail.example?subject=", s);
		Assert.Contains("Device   : host", s);
		Assert.Contains("OS       : ", s);
		Assert.Contains("Ver      : 1.3", s);
		Assert.Contains("Language : English", s);
	}

	[Fact]
	public void Characters_screen_counts_a_watched_video_and_a_full_count_flies_in_play()
	{
		Host h = Game.Playing();
		string s = Game.Menu(h, "open_cha_menu");
		Assert.Contains("text_ad3: 0/5", s);
		Assert.Equal(12, Engine.objects.FindAll(g => g.name == "pf_mask").Count);
		h.Run("press menu_cha.push_next");
		h.Run("wait 2");
		h.Run("press menu_cha.push_next");
		Assert.Contains("If you watch Ad movie", h.Run("wait 2"));
		// A video watched for slot 3 raises its count from 0/5 to 1/5 and is saved.
		s = h.Run("press menu_cha.push_admovie 3");
		Assert.Contains("video ad: rewardedVideo watched to the end", s);
		Assert.Contains("text_ad3: 1/5", s);
		Assert.Contains("log: saved", s);
		h.Run("press menu_cha.push_admovie 0");
		h.Run("press menu_cha.push_admovie 0");
		Assert.False(Game.Find("btn_admovie0").GetComponent<Button>().enabled);
		h.Run("press menu_cha.close_menu");
		h.Run("wait 31");
		Game.Board(Game.PAIR);
		// With the count filled, a tap on turn 9 shows a bird within 60 frames.
		data_cont.save1.nowplay.turn = 9;
		h.Run("tap 0 4");
		Assert.Contains("bird1x1", h.Run("wait 60"));
	}

	static Transform Block(string field) { return Engine.objects.Find(g => g.name == "pf_block" && g.transform.parent == Game.Find(field).transform).transform; }

	static float Scroll() { return Game.Find("sc_origin").transform.localPosition.y; }

	[Fact]
	public void Ranking_scrolls_opens_a_city_toggles_small_and_shares()
	{
		Host h = Game.Playing();
		for (int i = 0; i < 2; i++) {
			// Rows 0 and 1 get populations 900 and 800 and their own copy of the current board
			// array.
			data_cont.save1.rank[i] = new rankdata { population = 900 - i * 100, turn = 20, block = (blockdata[])data_cont.save1.nowplay.block.Clone() };
		}
		string s = Game.Menu(h, "open_rank_menu");
		Assert.Contains("txt_population: 900", s);
		Assert.Contains("txt_year: 2020", s);
		Assert.Equal(30, Engine.objects.FindAll(g => g.name == "pf_rank").Count);
		h.Run("wait 60");
		// Once settled, the list origin rests at 288, its top end.
		Assert.Equal(288f, Scroll(), 0.01f);
		// A fling up goes on by itself and springs back from past the bottom end.
		h.Run("touch 0 0");
		h.Run("wait 1");
		h.Run("touch 0 500");
		h.Run("release");
		h.Run("wait 1");
		float moved = Scroll();
		h.Run("wait 5");
		// The list keeps moving after release and has already moved at least 499 of the 500
		// dragged.
		Assert.True(Scroll() > moved && moved >= 288f + 499);
		h.Run("wait 200");
		// It comes to rest at 2880, the bottom end.
		Assert.Equal(2880f, Scroll(), 0.5f);
		h.Run("row 25");
		Assert.Equal(0, Game.CityBlocks());
		// A row tapped by the header while the list coasts opens nothing and leaves taps on.
		h.Run("touch 0 0");
		h.Run("wait 1");
		h.Run("touch 0 -400");
		h.Run("wait 1");
		h.Run("release");
		h.Run("row 0");
		h.Run("wait 200");
		Assert.Equal(0, Game.CityBlocks());
		// A drag down past the top end springs back, and a tap after it opens the row's city.
		h.Run("touch 0 500");
		h.Run("wait 1");
		h.Run("touch 0 0");
		h.Run("wait 1");
		h.Run("touch 0 -200");
		h.Run("release");
		h.Run("wait 200");
		// The drag past the top end springs back to 288.
		Assert.Equal(288f, Scroll(), 0.5f);
		h.Run("press menu_rank.push_small");
		Assert.Equal(1, data_cont.save1.flg_small);

		h.Run("row 0");
		h.Run("wait 30");
		Assert.Equal(25, Game.CityBlocks());
		// With small buildings on, the opened city pushes row 1 down by 608 from its base of -112.
		Assert.Equal(-608f - 112f, Engine.objects.FindAll(g => g.name == "pf_rank")[1].transform.localPosition.y);
		Assert.Equal(0.5f, Block("city_origin").FindChild("build").localScale.x);
		h.Run("press menu_rank.push_small");
		Assert.Equal(1f, Block("city_origin").FindChild("build").localScale.x);
		h.Run("row 0");
		h.Run("wait 30");
		// A second tap on row 0 closes the city and row 1 returns to -112.
		Assert.Equal(-112f, Engine.objects.FindAll(g => g.name == "pf_rank")[1].transform.localPosition.y);
		h.Run("press menu_rank.push_share");
		Assert.Contains("share: Look! I made my City.", h.Run("wait 3"));
	}

	[Fact]
	public void Small_buildings_button_halves_the_buildings_in_play()
	{
		Host h = Game.Playing();
		Assert.Contains("se15dot", h.Run("press play_cont.push_btn_small"));
		Assert.Equal(1, data_cont.save1.flg_small);
		Assert.Equal(0.5f, Block("block_field").FindChild("build").localScale.x);
		h.Run("press play_cont.push_btn_small");
		Assert.Equal(1f, Block("block_field").FindChild("build").localScale.x);
	}

	[Fact]
	public void Share_captures_the_screen_and_removes_the_previous_capture()
	{
		Host h = Game.Playing();
		h.Run("press main_cont.push_share");
		string s = h.Run("wait 3");
		string first = Directory.GetFiles(Game.SaveDir, "*.png")[0];
		Assert.Contains("share: ", s);
		// The share output names the capture file just written.
		Assert.Contains("image " + first, s);
		h.Run("press main_cont.push_share");
		h.Run("wait 3");
		string[] now = Directory.GetFiles(Game.SaveDir, "*.png");
		// The second share leaves one capture, and it is a new file.
		Assert.Single(now);
		Assert.NotEqual(first, now[0]);
	}

	[Fact]
	public void Interstitial_shows_on_every_third_menu_close_unless_ads_are_removed()
	{
		Host h = Game.Playing();
		// The close count runs across rounds, so each round's third close is a multiple of three;
		// with ads removed none is shown.
		foreach (bool removed in new[] { false, false, true }) {
			data_cont.save1.flg_remove_ads = removed;
			string[] menus = { "sound", "credit", "sound" };
			for (int i = 0; i < 3; i++) {
				Game.Menu(h, "open_" + menus[i] + "_menu");
				h.Run("press menu_" + menus[i] + ".close_menu");
				string s = h.Run("wait 31");
				Assert.Equal(main_mode.play, main_cont.inst.mode);
				Assert.Equal(!removed && i == 2, s.Contains("interstitial ad:"));
			}
		}
	}
}
