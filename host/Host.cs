// The start: does the engine's part for the game and nothing else. It builds the scenes' objects
// (each [SerializeField] field gets an object of its name, prefabs get the children that the code
// finds), steps the frame loop, feeds typed input and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
	static readonly Dictionary<string, Type> menus = new Dictionary<string, Type> {
		{ "menu_main", typeof(menu_main) }, { "menu_howto", typeof(menu_howto) }, { "menu_sound", typeof(menu_sound) },
		{ "menu_credit", typeof(menu_credit) }, { "menu_iap", typeof(menu_iap) }, { "menu_character", typeof(menu_cha) },
		{ "menu_pedia", typeof(menu_pedia) }, { "menu_rank", typeof(menu_rank) } };

	// Arrays are as long as the code indexes them.
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> { { "picture", 6 }, { "btn_admovie", 8 }, { "text_ad", 8 } };

	// Objects that sit inside another; the rest of a menu sits in panel1.
	static readonly Dictionary<string, string> panels = new Dictionary<string, string> {
		{ "select_text", "panel_select" }, { "btn_pic1", "panel_select" }, { "btn_pic2", "panel_select" }, { "dialog_text", "panel_yn" },
		{ "city_origin", "sc_origin" }, { "under_cover", "sc_origin" }, { "mark_new", "sc_origin" } };

	// The methods that the scenes' buttons call, by component; after a colon, the button that the
	// code hides or disables (an array's button N for the press's N).
	static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
		{ "main_cont", "open_main_menu push_dialog_yes push_dialog_no push_share push_btn_medal:btn_medal" },
		{ "play_cont", "push_btn_small" },
		{ "menu_main", "close_menu open_howto_menu open_sound_menu open_credit_menu open_iap_menu open_cha_menu open_pedia_menu open_rank_menu push_review push_restart" },
		{ "menu_howto", "close_menu:btn_close push_next:btn_next push_prev:btn_prev" },
		{ "menu_sound", "close_menu push_volume_se push_volume_bgm push_select" },
		{ "menu_credit", "close_menu OpenMailer" },
		{ "menu_iap", "close_menu push_payment:btn_iap" },
		{ "menu_cha", "close_menu push_next:btn_next push_prev:btn_prev push_admovie:btn_admovie" },
		{ "menu_pedia", "push_close change_pic push_next:btn_next push_prev:btn_prev" },
		{ "menu_rank", "close_menu push_small push_share" } };

	const string usage = "commands: wait N, tap X Y, press TYPE.METHOD [N], row N, touch X Y, release, key escape, pause, resume, show\n";

	GameObject block_field;

	public Host()
	{
		Engine.Reset();
		SceneManager.build = build;
		GameObject root = new GameObject("main");
		var named = new Dictionary<string, GameObject>();
		foreach (Type t in new[] { typeof(data_cont), typeof(main_cont), typeof(play_cont), typeof(sound_cont), typeof(anim_cont), typeof(iap_cont) }) {
			wire(root.AddComponent(t), named, true);
		}
		block_field = named["block_field"];
		block_field.transform.localPosition = new Vector3(-256, 256, 0);
	}

	void build(string scene)
	{
		GameObject root = new GameObject(scene);
		wire(root.AddComponent(menus[scene]), new Dictionary<string, GameObject>(), false);
	}

	static void wire(Component c, Dictionary<string, GameObject> named, bool main)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (!f.IsDefined(typeof(SerializeField))) {
				continue;
			}
			if (f.FieldType.IsArray) {
				Array a = Array.CreateInstance(f.FieldType.GetElementType(), lengths[f.Name]);
				for (int i = 0; i < a.Length; i++) {
					a.SetValue(item(f.FieldType.GetElementType(), f.Name + i, c, named, main), i);
				}
				f.SetValue(c, a);
			}
			else {
				f.SetValue(c, item(f.FieldType, f.Name, c, named, main));
			}
		}
	}

	static object item(Type type, string name, Component c, Dictionary<string, GameObject> named, bool main)
	{
		if (name.StartsWith("pf_")) {
			return prefab(name, main);
		}
		if (!named.TryGetValue(name, out GameObject g)) {
			g = type == typeof(Text) ? new GameObject(name, typeof(RectTransform), typeof(Text)) : part(name, main);
			if (type == typeof(Button)) {
				g.AddComponent<Button>();
			}
			string panel = panels.ContainsKey(name) ? panels[name] : (main || name == "panel1" ? null : "panel1");
			g.transform.SetParent(panel == null ? c.transform : named[panel].transform);
			named[name] = g;
		}
		return type == typeof(GameObject) ? g : g.GetComponent(type);
	}

	// Main-scene objects are sprites, menus are UI images; buttons are images everywhere.
	static GameObject part(string name, bool main)
	{
		if (name.StartsWith("txt_")) {
			return new GameObject(name, typeof(RectTransform), typeof(Text));
		}
		if (main && !name.StartsWith("btn_")) {
			return new GameObject(name, typeof(SpriteRenderer));
		}
		return new GameObject(name, typeof(RectTransform), typeof(Image));
	}

	static GameObject prefab(string name, bool main)
	{
		GameObject p = part(name, main);
		if (name == "pf_block") {
			part("build", main).transform.SetParent(p.transform);
		}
		if (name == "pf_rank") {
			p.AddComponent<Button>();
			foreach (string child in new[] { "txt_num", "txt_population", "txt_year", "medal" }) {
				part(child, main).transform.SetParent(p.transform);
			}
		}
		return Engine.Prefab(p);
	}

	public void Step(int frames)
	{
		for (int i = 0; i < frames && !Engine.quit; i++) {
			Engine.Step();
		}
	}

	/// <summary>Runs one typed command and returns the screen after it.</summary>
	public string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "wait":
			Step(int.Parse(w[1]));
			break;
		case "tap":
			tap(block_field.transform.position + general.map_vector(int.Parse(w[1]), int.Parse(w[2]), 0));
			break;
		case "press":
			string[] tm = w[1].Split('.');
			string[] call = tm.Length == 2 && buttons.ContainsKey(tm[0]) ? buttons[tm[0]].Split(' ').Select(b => b.Split(':')).FirstOrDefault(b => b[0] == tm[1]) : null;
			Component target = Engine.Live<Component>().FirstOrDefault(k => k.GetType().Name == tm[0]);
			MethodInfo method = call == null || target == null ? null : target.GetType().GetMethod(tm[1]);
			object[] args = w.Length > 2 ? new object[] { int.Parse(w[2]) } : null;
			if (method == null || method.GetParameters().Length != w.Length - 2) {
				return usage;
			}
			if (call.Length == 1 || shown(target, call[1], args)) {
				method.Invoke(target, args);
			}
			break;
		case "row":
			GameObject row = Engine.objects.Where(g => g.name == "pf_rank").ElementAtOrDefault(int.Parse(w[1]));
			if (row == null) {
				return usage;
			}
			tap(row.transform.position);
			row.GetComponent<Button>().onClick.Invoke();
			break;
		case "touch":
			Engine.Touch(float.Parse(w[1]), float.Parse(w[2]));
			break;
		case "release":
			Engine.Release();
			break;
		case "key":
			Engine.Key(KeyCode.Escape);
			Step(1);
			break;
		case "pause":
			Engine.Pause(true);
			break;
		case "resume":
			Engine.Pause(false);
			break;
		case "show":
			break;
		default:
			return usage;
		}
		return Screen();
	}

	// A finger down at a screen point for a frame, then up for a frame.
	void tap(Vector3 p)
	{
		Engine.Touch(p.x, p.y);
		Step(1);
		Engine.Release();
		Step(1);
	}

	// The engine ignores a click on a button that is hidden or disabled.
	static bool shown(Component c, string field, object[] args)
	{
		object o = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
		GameObject g = o is Array a ? ((Component)a.GetValue((int)args[0])).gameObject : o as GameObject ?? ((Component)o).gameObject;
		Button b = g.GetComponent<Button>();
		return g.activeInHierarchy && (b == null || b.enabled);
	}

	public string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine(string.Format("frame {0}  mode {1}  play {2}  menus [{3}]", Engine.frame, main_cont.inst?.mode,
			play_cont.inst?.playmode, string.Join(" ", SceneManager.loaded)));
		blockdata[] board = data_cont.save1.nowplay.block;
		for (int my = 0; board != null && my < 5; my++) {
			s.Append("  ");
			for (int mx = 0; mx < 5; mx++) {
				blockdata b = board[mx + my * 5];
				s.Append(b.exist ? string.Format(" c{0}L{1,-2}", b.color, b.level) : "  .   ");
			}
			s.AppendLine();
		}
		// Texts on the screen: a panel slid off it (above 600 or below -600) hides its texts.
		foreach (Text t in Engine.Live<Text>().Where(t => t.enabled && !string.IsNullOrWhiteSpace(t.text) && Math.Abs(t.transform.position.y) < 600)) {
			s.AppendLine("  " + t.gameObject.name + ": " + t.text.Replace("\n", " / "));
		}
		s.AppendLine("  buttons: " + string.Join(" ", Engine.objects.Where(g => g.name.StartsWith("btn_") && g.activeInHierarchy).Select(g => g.name)));
		s.AppendLine("  effects: " + string.Join(" ", Engine.objects.Where(g => g.name.StartsWith("eff_"))
			.GroupBy(g => g.name.Substring(4)).Select(g => g.Key + "x" + g.Count())));
		foreach (AudioSource a in Engine.Live<AudioSource>().Where(a => a.loop && a.isPlaying)) {
			s.AppendLine(string.Format("  playing: {0} volume {1}", a.clip.name, a.volume));
		}
		for (int i = 0, n = 1; i < Engine.log.Count; i++, n++) {
			if (i + 1 < Engine.log.Count && Engine.log[i + 1] == Engine.log[i]) {
				continue;
			}
			s.AppendLine("  > " + Engine.log[i].Replace("\n", " / ") + (n > 1 ? " (x" + n + ")" : ""));
			n = 0;
		}
		Engine.log.Clear();
		return s.ToString();
	}
}
