using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>A new start of the game in English, on an empty save folder or on the given one.</summary>
	public static Host Start(string dir = null)
	{
		Environment.SetEnvironmentVariable("BLOCK_CITY_DATA", dir ?? Directory.CreateTempSubdirectory("city").FullName);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		return new Host();
	}

	/// <summary>From an empty save, through the guide, to a new game of picture set 1 waiting for a tap.</summary>
	public static Host Playing()
	{
		Host h = Start();
		foreach (string c in new[] { "wait 90", "press menu_howto.push_next", "wait 5", "press menu_howto.push_next", "wait 5",
			"press menu_howto.close_menu", "wait 60", "press main_cont.push_dialog_yes", "wait 200" }) {
			h.Run(c);
		}
		Assert.Equal(pmode.PMODE_PLAY, play_cont.inst.playmode);
		return h;
	}

	/// <summary>A 0/1 checkerboard with one pair of colour 2 at the bottom left.</summary>
	public const string PAIR = "01010 10101 01010 10101 22101";

	/// <summary>Lays out the board: a colour digit for each cell, rows split by spaces, all level 1.</summary>
	public static void Board(string rows)
	{
		string cells = rows.Replace(" ", "");
		for (int i = 0; i < 25; i++) {
			Block(i % 5, i / 5, cells[i] - '0', 1);
		}
	}

	public static void Block(int mx, int my, int color, int level)
	{
		data_cont.save1.nowplay.block[mx + my * 5] = new blockdata { exist = true, color = color, level = level, population = data_cont.level_limit[level] };
	}

	/// <summary>Opens a menu from the main menu during play, e.g. "open_sound_menu".</summary>
	public static string Menu(Host h, string open)
	{
		h.Run("press main_cont.open_main_menu");
		h.Run("wait 10");
		h.Run("press menu_main." + open);
		return h.Run("wait 20");
	}

	public static GameObject Find(string name) { return Engine.objects.Find(g => g.name == name); }

	/// <summary>The shown blocks of the ranked city that is open.</summary>
	public static int CityBlocks() { return Engine.objects.FindAll(g => g.activeInHierarchy && g.transform.parent == Find("city_origin").transform).Count; }

	public static string SaveDir { get { return Application.persistentDataPath; } }
}

static class Stuck
{
	/// <summary>
	/// One pair of colour 3 at the top left and a 0/1 checkerboard elsewhere, no mayor marks: tapping
	/// the pair merges it, the new block (the least-made colour, 0) joins nothing, and the game is stuck.
	/// </summary>
	public static void Merge(Host h)
	{
		Game.Board("31010 30101 01010 10101 01010");
		data_cont.save1.nowplay.block_color_total = new[] { 0, 9, 9, 9 };
		data_cont.save1.nowplay.mayor_pow = 0;
		h.Run("tap 0 1");
		h.Run("wait 60");
	}
}
