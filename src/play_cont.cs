/*
 * Runs the 5×5 block-merging board as a frame-driven state machine. Update only latches a mouse
 * press; an outside caller drives play_update, which maps the press to a cell and runs one
 * game_frame step for the current pmode. Touching a same-colour group gathers its population into
 * the touched cell, raises that cell's level step by step, then drops blocks into gaps and spawns
 * new ones in row 0 before the next turn. Saved board data lives in data_cont.save1.nowplay
 * (reached through nowplay()), while the local block array holds only per-cell animation and join
 * state; both use the index mx + my*5.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System;

public class play_cont : MonoBehaviour 
{
	//Inspector
	[SerializeField]
	private GameObject pf_block;
	[SerializeField]
	private GameObject block_field;
	[SerializeField]
	private GameObject field_under;
	[SerializeField]
	private Text text_score;
	[SerializeField]
	private Text text_year;
	[SerializeField]
	private Text text_mayor;
	[SerializeField]
	private Text text_message;
	[SerializeField]
	private GameObject btn_small;
	[SerializeField]
	private GameObject btn_mayor;

	//システム
	public	static play_cont inst;
	
	/// <summary>
	/// Counts play_update calls; nothing in this class reads it.
	/// </summary>
	private	int		cnt1;
	/// <summary>
	/// Frames spent in the current playmode. game_frame increments it before the switch and resets
	/// it to 0 on a mode change, so the first frame of any mode sees 1.
	/// </summary>
	private	int		play_cnt;
	public pmode	playmode;
	/// <summary>
	/// Pending mode. It is applied at the end of game_frame and then cleared to PMODE_NONE, so the
	/// switch to a new mode takes effect on the following frame.
	/// </summary>
	public pmode	nextmode;
	/// <summary>
	/// Pitch for the level-up sound. COLLECT sets it to 1.2, and each further level step in LEVELUP
	/// adds 0.2.
	/// </summary>
	private float	se_pitch;

	/// <summary>
	/// Latest press: trg_on is set by Update and cleared at the end of every play_update, and mx/my
	/// hold the grid cell.
	/// </summary>
	private	touch_data	touch1;

	/// <summary>
	/// Counts turns in the tutorial message steps that wait a fixed number of turns.
	/// </summary>
	private int mscnt;
	/// <summary>
	/// Indexed [language, message number]. Row 0 and row 1 are passed together to
	/// general.string_localize, and the message number comes from the saved nowplay.message.
	/// </summary>
	private string[,] mesdata = new string[,] {
		{" ","つながっているブロックを\nタッチすると１箇所に集まります。","その調子！\nブロックをレベルアップさせよう。",
		 "レベル10のブロックを作ってみよう。","Level10になると\nブロックが白色になります。","もう１つ白ブロックを\n作ってみよう。",
		 "白ブロック同士を集めると\nさらに高いレベルになります。",
		 "高いレベルのブロックを作って\nスバラシティを完成させよう。","では頑張って！",
		 " ","消したいブロックをタッチしてください。"},
		{" ","When you touch connected block,\nthe block will collect in one place.","That's the way!\nLet's blocks level up more.",
		 "Please make level 10.","Level 10 changes white color block.","Let's make another white block.",
		 "When you collect white block,\nyou will make high-level more.",
		 "Let's make Subaracity!","Good Luck!",
		 " ","Please touch a block you want delete."}
	};
	//盤面
	private	GameObject[,]	block_obj = new GameObject[5,5];
	/// <summary>
	/// Per-cell animation and join data (fpat, down_y, down_mode, check1). It sits beside the saved
	/// nowplay().block data, and both share the index mx + my*5. block_obj, by contrast, is indexed
	/// [my, mx].
	/// </summary>
	private	blockdata_ex[]	block = new blockdata_ex[25];

	void Start()
	{
		// Published for other code before any frames run. block_obj_generate must run before any
		// block_disp_all, since drawing goes through those objects.
		inst = this;

		block_obj_generate();
		playmode = pmode.PMODE_NONE;
		nextmode = pmode.PMODE_NONE;
		cnt1 = 0;
		play_cnt = 0;
		mscnt = 0;
	}

	void Update()
	{
		// Only latches the press here. touch_read converts it inside play_update, which then
		// clears it, so a press is consumed by the next play_update.
		if (Input.GetMouseButtonDown(0)) {
			touch1.trg_on = true;
		}
	}

	public void play_update()
	{
		cnt1++;
		touch_read();
		game_frame();
		touch1.trg_on = false;
	}

	// =============================================================
	//　タッチ関係
	// =============================================================
	public void touch_init()
	{
		// Clears any latched press, for example when play resumes from save data, so an earlier
		// click does not act as a move.
		touch1.trg_on = false;
		touch1.pos_on = new Vector3(0,0,0);
		touch1.mx = 0;
		touch1.my = 0;
	}

	// タッチ情報を読み出す
	void  touch_read()
	{
		// With no press there is nothing to read. Every rejection path below clears trg_on, so a
		// set trg_on always means a cell in range.
		if (!touch1.trg_on) {
			return;
		}

		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		touch1.pos_on = pos;

		// Shifts the world position by half a 128-unit cell so that each cell covers its own
		// 128-unit span. Example: pos.x = field.x + 200 gives fmx 264 and mx 2.
		float fmx = pos.x - block_field.transform.localPosition.x + 64f;
		float fmy = -pos.y + block_field.transform.localPosition.y + 64f;
		
		// Needed because the int cast truncates toward zero. A value of -50 would otherwise become
		// cell 0.
		if ((fmx < 0f) || (fmy < 0f)) {
			touch1.trg_on = false;
			return;
		}
		
		touch1.mx = (int)((fmx) / 128f);
		touch1.my = (int)((fmy) / 128f);
		
		if ((touch1.mx < 0) || (touch1.mx > 4) || (touch1.my < 0) || (touch1.my > 4)) {
			touch1.trg_on = false;
			return;
		}	
		return;
	}


	/// <summary>
	/// Advances frames, at most 300, while a collect or level-up sequence is still running. The
	/// loop stops as soon as the mode has moved on to DOWN or any other mode.
	/// </summary>
	public void prepare_for_save()
	{
		for (int i=0; i<300; i++) {
			if ((playmode == pmode.PMODE_COLLECT) || (playmode == pmode.PMODE_LEVELUP)) {
				game_frame();
			}
			else {
				break;
			}
		}
	}

	// =============================================================
	//　ゲームのフレーム処理
	// =============================================================
	private void game_frame()
	{
		// Frames are counted in the saved play data as well as in play_cnt, and prepare_for_save
		// counts the frames it runs in the same way.
		data_cont.save1.nowplay.frame++;
		play_cnt++;

		switch (playmode)
		{
		case pmode.PMODE_NONE:						// 初期状態
			break;

		case pmode.PMODE_START_SAVEDATA:			// セーブデータから再開（1行以上すでにある状態）
			// Rebuilds joins, sprites, population and UI from the loaded data, then goes to DOWN
			// so that empty cells fill before play.
			block_form_check_all();
			block_disp_all();
			calc_total_population();
			btn_mayor.SetActive(true);
			disp_back_under();
			disp_ui();
			touch_init();
			sound_cont.instance1.bgm_play();

			nextmode = pmode.PMODE_DOWN;
			break;

		case pmode.PMODE_START_FIRST:				// 初回スタート以降
			// Waits 20 frames after this mode is entered before starting music and the first drop.
			if (play_cnt == 20) {
				sound_cont.instance1.bgm_play();
				nextmode = pmode.PMODE_DOWN;
				btn_mayor.SetActive(true);
				disp_back_under();
			}
			break;

		case pmode.PMODE_PLAY:
			if (play_cnt == 1) {
				// Refreshes the flash on groups that would reach level 10, once on entering play.
				// It overwrites now_color, which touch_data_to_current sets again on the next
				// touch.
				block_flash_effect(true);
			}
			if (touch1.trg_on) {						// 【プレイ】
				touch_data_to_current();
				int joint_num;
				// judge_collect_ok returns the touched block's level, or 0 when no same-colour
				// neighbour joins it. A level of 10 or more sends the player to a confirmation
				// dialog instead of collecting.
				joint_num = judge_collect_ok();

				if (joint_num != 0) {								// 【コレクト】
					if (joint_num >= 10) {							// 10以上なら確認ダイアログを出す
						main_cont.inst.mode_change(main_mode.dialog_level10);
					}
					else {
						nextmode = pmode.PMODE_COLLECT;
					}
				}
				else if (judge_touch_is_in_field()) {						// 【ブロックの取り除き】
					if (nowplay().mayor_pow > 0) {
						main_cont.inst.mode_change(main_mode.dialog_delete);
					}
				}
			}
			break;

		case pmode.PMODE_COLLECT:
			if (play_cnt == 1) {
				// Frame 1 merges the group into the current cell and adds a turn. Frame 10 shows
				// the cell at before_level, the highest level in the group, so that LEVELUP can
				// count upward from it.
				collect_joint_same_color();
				block_flash_effect(false);
				sound_cont.instance1.PlaySound(sound_cont.SE_BLOCK);
				block_form_check_all();
				block_disp_all();
				add_turn();
				
				se_pitch = 1.2f;
			}
			int mx_c = nowplay().current_mx;
			int my_c = nowplay().current_my;
			if (play_cnt == 10) {
				nowplay().block[mx_c + my_c*5].level = nowplay().before_level;
				block_disp_all();
				// The level only climbs if the merged population reached a higher level. Otherwise
				// the board simply drops.
				if (nowplay().after_level > nowplay().before_level) {
					nextmode = pmode.PMODE_LEVELUP;
				}
				else {
					nextmode = pmode.PMODE_DOWN;
					sound_cont.instance1.PlaySound(sound_cont.SE_LEVEL1);
					anim_cont.levelup(block_obj[my_c,mx_c].transform.FindChild("build").gameObject);
				}
			}
			break;

		case pmode.PMODE_LEVELUP:
			int mx_l = nowplay().current_mx;
			int my_l = nowplay().current_my;
			if (play_cnt == 1) {
				anim_cont.inst1.star_effect(mx_l,my_l);
				// Raises the level by one per 9-frame cycle. Example: before_level 3 and
				// after_level 5 give level 4 in the first cycle; play_cnt resets to 0, and the
				// second cycle reaches 5 and moves to LEVEL_BONUS.
				nowplay().block[mx_l + my_l*5].level++;
				// Level 10 turns the block to colour 4, and any level above 10 turns it to colour
				// 5. check_joint_one and block_form_check both treat colour 5 as never joining.
				if (nowplay().block[mx_l + my_l*5].level == 10) {
					nowplay().block[mx_l + my_l*5].color = 4;
					sound_cont.instance1.PlaySound(sound_cont.SE_LEVEL3);
				}
				if (nowplay().block[mx_l + my_l*5].level >= 11) {
					nowplay().block[mx_l + my_l*5].color = 5;
				}
				sound_cont.instance1.PlaySound(sound_cont.SE_LEVEL1,se_pitch);
				anim_cont.inst1.level_effect(nowplay().block[mx_l + my_l*5].level, mx_l, my_l);
				block_disp_all();
				Transform trbuild_center = block_obj[my_l, mx_l].transform.FindChild("build");
				// Resets the building to full-size placement for the level-up animation, whatever
				// the small-building setting is. The next block_disp_all applies that setting
				// again.
				trbuild_center.localPosition = new Vector3(0f, general.buid_dy[0, nowplay().block[mx_l + my_l*5].level - 1], trbuild_center.localPosition.z);
				trbuild_center.localScale = new Vector3(1f,1f,1f);
				anim_cont.levelup(block_obj[my_l, mx_l].transform.FindChild("build").gameObject);
			}
			if (play_cnt == 9) {
				if (nowplay().block[mx_l + my_l*5].level == nowplay().after_level) {
					nextmode = pmode.PMODE_LEVEL_BONUS;
					break;
				}
			}
			// Restarts the cycle by setting play_cnt to 0, so the next frame is frame 1 again.
			// Each step also raises the pitch.
			if (play_cnt == 9) {
				play_cnt = 0;
				se_pitch += 0.2f;
			}
			break;

		case pmode.PMODE_LEVEL_BONUS:
			if (play_cnt == 1) {
				// Medals, effects and mayor power are applied once. The bonus mode then lasts 2,
				// 15 or 75 frames, depending on whether after_level is below 10, exactly 10, or
				// above 10.
				levelup_building();
			}
			if (play_cnt == 2) {
				if (nowplay().after_level < 10) {
					nextmode = pmode.PMODE_DOWN;
				}
			}
			if (play_cnt == 15) {
				if (nowplay().after_level == 10) {
					nextmode = pmode.PMODE_DOWN;
				}
			}
			if (play_cnt == 75) {
				nextmode = pmode.PMODE_DOWN;
			}
			break;
			
		case pmode.PMODE_DOWN:
			if (play_cnt == 1) {
				// Frame 1 moves each block one row into an empty cell below and spawns new blocks
				// into empty cells of row 0, then recomputes joins.
				check_down_block_all();
				block_form_check_all();
			}
			
			// 落ちていくブロックを見つける処理
			for (int my = 4; my >=0 ; my--) {
				for (int mx = 0; mx < 5; mx++) {
					if (block[mx + my*5].down_mode == 1) {
						// Falling blocks start 128 units up, so 128/3 per frame lands them on the
						// cell in three frames.
						block[mx + my*5].down_y -= 42.666668f;
						if (block[mx + my*5].down_y <= 0f) {
							block[mx + my*5].down_y = 0f;
							// On landing, the block falls again if the cell below is empty, since
							// check_down_block moves it there at a 128 offset. Otherwise it starts
							// the bounce at mode 2.
							if (!check_down_block(mx, my)) {
								block[mx + my*5].down_mode = 2;
								sound_cont.instance1.PlaySound_one(sound_cont.SE_DOWN);
							}
							else {
								// いっこ下へ下げる
							}
						}
					}
					// Bounce modes 2 through 16 read their offset from data_cont.bound_tbl. After
					// mode 16 is read, down_mode returns to 0, which marks the block as settled.
					if (block[mx + my*5].down_mode >= 2) {
						block[mx + my*5].down_mode++;

						block[mx + my*5].down_y = data_cont.bound_tbl[block[mx + my*5].down_mode];
						if (block[mx + my*5].down_mode == 16) {
							block[mx + my*5].down_mode = 0;
						}
					}
				}
			}

			// Side joins between blocks in different fall states are dropped each frame, so a
			// falling block is not drawn joined to a settled one.
			block_form_check_side_all();
			block_disp_all();

			// Leaves only when no cell has a non-zero down_mode.
			if (!exist_down_block()) {
				block_form_check_all();
				block_disp_all();

				nextmode = pmode.PMODE_TURNNEXT;
			}
			break;
			
		case pmode.PMODE_DELETE:
			if (play_cnt == 1) {
				// The cell was chosen by the earlier touch in PLAY. Removing it uses one mayor
				// power and one turn, and frame 30 hands the gap to DOWN.
				int	mx1 = nowplay().current_mx;
				int	my1 = nowplay().current_my;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BOMB);
				anim_cont.inst1.bom_effect(mx1, my1);
				reset_block(mx1, my1, false);
				calc_total_population();
				data_cont.save1.nowplay.mayor_pow--;
				add_turn();
				disp_ui();
				block_disp_all();
				disp_message_off();
			}
			if (play_cnt == 30) {
				nextmode = pmode.PMODE_DOWN;
			}
			break;

		case pmode.PMODE_TURNNEXT:
			check_years_bonus();
			calc_total_population();
			disp_ui();

			// The game ends when there are no adjacent same-colour pairs and no mayor power.
			// flg_payment decides whether that leads to game over or to the purchase dialog.
			if ((check_joint_alot() == 0) && (nowplay().mayor_pow == 0) && (data_cont.save1.flg_payment == true)) {
				nextmode = pmode.PMODE_NONE;
				main_cont.inst.mode_change(main_mode.gameover);
				break;
			}
			if ((check_joint_alot() == 0) && (nowplay().mayor_pow == 0) && (data_cont.save1.flg_payment == false)) {
				nextmode = pmode.PMODE_NONE;
				main_cont.inst.mode_change(main_mode.dialog_purchase);
				break;
			}

			disp_message_routine();
			// Saves every 50 turns. A cloud is added on turns where turn % 4 is 1 if fewer than 3
			// clouds are showing.
			if ((nowplay().turn % 50) == 0) {
				data_cont.Save();
			}
			if (((nowplay().turn % 4) == 1) && (anim_cont.inst1.count_effect_type(efftype.cloud) < 3)) {
				anim_cont.inst1.effect_set(efftype.cloud, 0);
			}
			set_flying_effect();
			nextmode = pmode.PMODE_PLAY;
			break;

		case pmode.PMODE_JUDGE_RESUME:
			// Resuming with no mayor power goes straight to game over. Otherwise play continues
			// with a refreshed UI.
			if (data_cont.save1.nowplay.mayor_pow == 0) {
				main_cont.inst.mode_change(main_mode.gameover);
			}
			else {
				nextmode = pmode.PMODE_PLAY;
				disp_ui();
			}
			break;
		}
		
		// Applies the pending mode once this frame's work is done. The reset play_cnt makes the
		// new mode start at frame 1.
		if (nextmode != pmode.PMODE_NONE) {
			playmode = nextmode;
			nextmode = pmode.PMODE_NONE;
			play_cnt = 0;
		}
	}


	//----------------------------------------
	//　ゲーム全般処理
	//----------------------------------------
	/// <summary>
	/// ゲームの初期化を行う
	/// </summary>
	public void game_initialize()
	{
		// Resets the play data, clears every effect and empties all 25 cells with exist false. The
		// mayor button stays hidden until a start mode shows it.
		play_cnt = 0;
		data_cont.init_play_data();
		anim_cont.inst1.delete_effect_all();

		reset_block_all();
		block_disp_all();
		touch_init();
		
		calc_total_population();
		disp_ui();
		disp_message_off();
		btn_mayor.SetActive(false);
	}
	/// <summary>
	/// 街の人口を計算
	/// </summary>
	public void calc_total_population()
	{
		// Adds population × population_mul[level] plus population_sub × population_mul[10] for
		// each cell. population_sub is the excess held back when a merge is clamped at level 10.
		// The total is then capped at 2,000,000,000.
		data_cont.save1.nowplay.total_population = 0;
		
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				int	b_level = nowplay().block[mx+my*5].level;
				data_cont.save1.nowplay.total_population += nowplay().block[mx+my*5].population*data_cont.population_mul[b_level] + nowplay().block[mx+my*5].population_sub*data_cont.population_mul[10];
			}
		}

		if (data_cont.save1.nowplay.total_population > 2000000000) {
			data_cont.save1.nowplay.total_population = 2000000000;
		}
	}

	public void push_btn_small(  )
	{
		// Shrinks the button and lets iTween bounce it back to full size over one second.
		btn_small.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		Hashtable hash = iTween.Hash(
			"scale",	new Vector3(1.0f,1.0f,1.0f),
			"time",		1f,
			"easeType",	iTween.EaseType.easeOutElastic);

		iTween.ScaleTo(btn_small, hash);

		// Toggles flg_small between 0 and 1. block_disp_all then draws the buildings at half scale
		// using the second row of general.buid_dy.
		if (data_cont.save1.flg_small == 0) {
			data_cont.save1.flg_small = 1;
		}
		else {
			data_cont.save1.flg_small = 0;
		}
		block_disp_all();
		sound_cont.instance1.PlaySound(sound_cont.SE_DOT);
	}

	//------------------------------
	// ブロック描画
	//------------------------------
	// ブロックオブジェクトの生成
	private void	block_obj_generate()
	{
		// Creates the 25 block objects once under the field, hidden. block_disp_all later shows
		// and places them.
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				block_obj[my,mx] = GameObject.Instantiate(pf_block);
				block_obj[my,mx].transform.parent = block_field.transform;
				block_obj[my,mx].SetActive(false);
			}
		}	
	}
	// 全ブロックオブジェクトの表示
	private void	block_disp_all()
	{
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				/*表示*/
				if (nowplay().block[mx + my*5].exist) {
					block_obj[my,mx].SetActive(true);
				}
				else {
					block_obj[my,mx].SetActive(false);
					continue;
				}

				block_obj[my,mx].transform.localPosition = general.map_vector(mx, my, 0);
				// down_y lifts a falling or bouncing block above its cell.
				block_obj[my,mx].transform.localPosition += new Vector3(0, block[mx + my*5].down_y, 0);
				// Each colour has 16 sprites, one for each 4-bit fpat join pattern. Example:
				// colour 2 with fpat 5 (up and down) uses sprite 37.
				block_obj[my,mx].GetComponent<SpriteRenderer>().sprite = general.sprite_block(nowplay().block[mx + my*5].color*16 + block[mx + my*5].fpat);
				block_obj[my,mx].transform.localScale = new Vector3(1.01f, 1.01f, 1.0f);
				
				/* 建物表示 */
				int	bl_num = nowplay().block[mx + my*5].level;
				Transform trbuild_center = block_obj[my,mx].transform.FindChild("build");
				trbuild_center.GetComponent<SpriteRenderer>().sprite = general.sprite_buidings(nowplay().block[mx + my*5].level, nowplay().block[mx + my*5].lv1_pat);
				if (data_cont.save1.flg_small == 1) {
					// buid_dy is indexed by level - 1, so a shown block must have level 1 or
					// higher.
					trbuild_center.transform.localPosition = new Vector3(0, general.buid_dy[1, bl_num - 1], trbuild_center.transform.localPosition.z);
					trbuild_center.transform.localScale = new Vector3(0.5f,0.5f,1f);
				}
				else {
					trbuild_center.transform.localPosition = new Vector3(0, general.buid_dy[0, bl_num - 1], trbuild_center.transform.localPosition.z);
					trbuild_center.transform.localScale = new Vector3(1f,1f,1f);
				}
			}
		}	
	}
	public void block_disp_select_alpha(float alpha)
	{
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {			
				Transform trbuild_center = block_obj[my,mx].transform.FindChild("build");
				// The current cell keeps full opacity, and every other building uses the given
				// alpha.
				if ((mx == nowplay().current_mx) && (my == nowplay().current_my)) {
					trbuild_center.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
				}
				else {
					trbuild_center.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,alpha);
				}
			}
		}	
	}
	// =============================================================
	//　ブロックデータ外部アクセス・リセット
	// =============================================================
	// 全ブロックのリセット
	private void	reset_block_all()
	{												// リセットする全ブロック
		// Each cell is cleared with exist false. The board then fills through check_down_block
		// when DOWN runs.
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				reset_block(mx, my, false);
			}
		}
	}
	// ブロック1 個
	private void	reset_block(int mx, int my, bool exist)
	{
		// Clears both the saved cell data and the local animation state. The exist parameter
		// decides whether the cell counts as occupied.
		int no = mx + my*5;
		nowplay().block[no].exist = exist;
		nowplay().block[no].color = 0;
		nowplay().block[no].population = 0;
		nowplay().block[no].population_sub = 0;
		nowplay().block[no].level = 0;
		nowplay().block[no].lv1_pat = 0;
		block[no].fpat = 0;
		block[no].speedy = 0.0f;
		block[no].down_y = 0.0f;
		block[no].down_mode = 0;
		block[no].check1 = false;
	}
	//------------------------
	// ブロック形状
	//------------------------
	// 全ブロックの形状チェック
	private void	block_form_check_all()
	{
		// Recomputes fpat for every cell from the current colours and fall states.
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				block_form_check(mx, my);
			}
		}
	}
	// 周囲のブロックを見る
	private void	block_form_check(int mx, int my)
	{
		// fpat bits name the same-colour neighbours the block joins with: 1 up, 2 right, 4 down, 8
		// left.
		int 	k, no;
		// Colour 5 never joins, so it keeps fpat 0.
		int 	fpat = 0;
		
		no = mx + my*5;
		if (nowplay().block[no].color == 5) {
			block[no].fpat = 0;
			return;
		}

		k = nowplay().block[no].color;

		//------------------ブロック同士のくっつく処理(vertical)
		if (my >= 1) {									// 上の段
			if (nowplay().block[mx +(my-1) * 5].exist) {
				// 落下ブロックの種類で分ける
				if (block[mx + my*5].down_mode != 0) {
					if (my != 1) {
						if ((nowplay().block[no-5].color == k) && (block[no-5].down_mode != 0)) {
							fpat |= 1;
						}
					}
				}
				else if ((nowplay().block[no-5].color == k) && (block[no-5].down_y == 0f)) {
					fpat |= 1;
				}
			}
		}
		if (my <= 3) {									// 下の段
			if (nowplay().block[no+5].exist) {
				if (block[no].down_mode != 0) {
					if (my != 0) {
						if ((nowplay().block[no+5].color == k) && (block[no+5].down_mode != 0)) {
							fpat |= 4;
						}
					}
				}
				else if ((nowplay().block[no+5].color == k) && (block[no+5].down_y == 0f)) {
					fpat |= 4;
				}
			}
		}

		//------------------ブロック同士のくっつく処理(horizontal)
		if (mx >= 1) {									// 左の列
			if (nowplay().block[no - 1].exist) {
				// Horizontal joins need both blocks settled (mode 0) or both falling (mode 1).
				// Blocks in bounce modes never join sideways.
				if ((nowplay().block[no-1].color == k) && (block[no-1].down_mode == 0) && (block[no].down_mode == 0)) {
					fpat |= 8;
				}
				if ((nowplay().block[no-1].color == k) && (block[no-1].down_mode == 1) && (block[no].down_mode == 1)) {
					fpat |= 8;
				}
			}
		}
		if (mx <= 3) {									// 右の列
			if (nowplay().block[no + 1].exist) {
				if ((nowplay().block[no+1].color == k) && (block[no+1].down_mode == 0) && (block[no].down_mode == 0)) {
					fpat |= 2;
				}
				if ((nowplay().block[no+1].color == k) && (block[no+1].down_mode == 1) && (block[no].down_mode == 1)) {
					fpat |= 2;
				}
			}
		}

		block[no].fpat = fpat;
	}
	// 左右をくっつける場合の見方を変更
	private void	block_form_check_side_all()
	{
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				// Drops the right (2) and left (8) join bits when the neighbour is in a different
				// down_mode, such as two blocks at different bounce steps.
				if ((mx < 4) && (block[mx + my*5].down_mode != block[(mx+1)  + my*5].down_mode)) {
					block[mx + my*5].fpat &= ~2;
				}
				if ((mx > 0) && (block[mx + my*5].down_mode != block[(mx-1) + my*5].down_mode)) {
					block[mx + my*5].fpat &= ~8;
				}
			}
		}	
	}

	// =========================================
	//　UI表示 
	// =========================================
	public	void disp_ui()
	{
		// N0 adds thousands separators. The year is shown as turn + 2000.
		text_score.text = string.Format("{0:N0}", nowplay().total_population);
		text_year.text = string.Format("{0}", nowplay().turn + 2000);
		text_mayor.text = string.Format("{0}", nowplay().mayor_pow);

		if (data_cont.save1.flg_payment) {
			// flg_payment selects between the two mayor-button sprites.
			btn_mayor.GetComponent<Image>().sprite = Resources.Load<Sprite>("img_play_common/m_ui_mayor_off");
		}
		else {
			btn_mayor.GetComponent<Image>().sprite = Resources.Load<Sprite>("img_play_common/m_ui_mayor_on");
		}
	}
	private void disp_back_under()
	{
		// pic 0 uses the first picture set's cover, and any other value uses the second.
		if (data_cont.save1.nowplay.pic == 0) {
			field_under.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img_pic1/pic_under_cover");
		} 
		else {
			field_under.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img_pic2/pic_under_cover");
		}
	}

	// =========================================
	// 　光る処理
	// =========================================
	public void block_flash_effect(bool onoff)
	{
		// Always removes the old flashes first, so a call with false just clears them.
		anim_cont.inst1.delete_effect_type(efftype.block_flash);
		if (!onoff) {
			return;
		}
		bool	[]checkall = new bool[25];

		for (int mj=0; mj<5; mj++) {
			for (int mi=0; mi<5; mi++) {
				checkall[mi + mj*5] = false;
			}
		}
		
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				// Cells already at level 10 or above, cells with no joins, and cells already
				// covered by a flashing group are skipped, so each group is tested once from its
				// first cell in scan order.
				if (nowplay().block[mx + my*5].level >= 10) { continue; }
				if (block[mx+my*5].fpat == 0) { continue; }
				if (checkall[mx+my*5] == true) { continue; }
				
				for (int i=0; i<5; i++) {
					for (int j=0; j<5; j++) {
						block[j+i*5].check1 = false;
					}
				}
				
				// check_joint_one floods on now_color, so the saved now_color is overwritten with
				// this group's colour.
				data_cont.save1.nowplay.now_color = nowplay().block[mx+my*5].color;
				check_joint_one(mx,my);
				
				int fpop1 = 0;
				for (int i=0; i<5; i++) {
					for (int j=0; j<5; j++) {
						if (block[j + i*5].check1 == true) {
							fpop1 += nowplay().block[j+i*5].population;
						}
					}
				}
				
				// The group flashes when its total population would reach level 10 or above, which
				// is the same threshold collect_joint_same_color uses to clamp at 10.
				if (level_population(fpop1) >= 10) {
					for (int i=0; i<5; i++) {
						for (int j=0; j<5; j++) {
							if (block[j + i*5].check1 == true) {
								anim_cont.inst1.effect_set(efftype.block_flash, general.map_vector(j,i,-1), block[j+i*5].fpat + 80);
								checkall[j+i*5] = true;
							}
						}
					}
				}
			}
		}
	}
	// =============================================================
	//　消滅、落下処理
	// =============================================================
	// 人口から適正レベルを割り出す
	private int level_population(int population1)
	{
		// Returns i where level_limit[i] ≤ population < level_limit[i+1], checking i from 0 to 39.
		// A population outside every range gives 0.
		for (int i=0; i<40; i++) {
			if ((population1 >= data_cont.level_limit[i+0]) && (population1 < data_cont.level_limit[i+1])) {
				return i;
			}
		}
		return 0;
	}

	// =============================================================
	//　落下処理
	// =============================================================
	// 全ブロックの切り取り
	private bool	check_down_block_all()
	{
		// Scans rows 3 up to 0, moving each block at most one row per call. Returns whether any
		// block moved.
		bool	flag1 = false;
		for (int my=3; my>=0; my--) {
			for (int mx=0; mx<5; mx++) {
				if (check_down_block(mx, my)) {
					flag1 = true;
				}
			}
		}
		return flag1;
	}
	// その下の行を見て、空いていたら落下フラグをセットする
	private bool	check_down_block(int mx, int my)
	{
		// The bottom row never falls. An empty top-row cell gets a new block here.
		if (my == 4) { return false; }
		if (nowplay().block[mx + my*5].exist == false) {
			if (my == 0) {
				appear_new_block(mx, my);
			}
			return false;
		}
		
		int 	no1 = mx + my*5;
		int 	no2 = mx + (my+1)*5;
		
		// Moves the saved and animation data one row down, starts it 128 units up in mode 1 and
		// clears the source cell. A cleared top-row cell is refilled at once.
		if (nowplay().block[no2].exist == false) {
			nowplay().block[no2] = nowplay().block[no1];
			block[no2] = block[no1];
			block[no2].down_y = 128.0f;
			block[no2].down_mode = 1;
			reset_block(mx, my, false);
			if (my == 0) {
				appear_new_block(mx, my);
			}
			return true;
		}
		return false;
	}
	private bool	exist_down_block()
	{
		// True while any cell is still falling or bouncing, that is, has a non-zero down_mode.
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				if (block[mx + my*5].down_mode != 0) {
					return true;
				}
			}
		}
		return false;
	}
	// ブロックの新規出現処理
	private void	appear_new_block(int mx, int my)
	{
		// Only fills empty cells. New blocks start 128 units up in fall mode 1.
		if (nowplay().block[mx + my*5].exist) { return; }

		nowplay().block[mx + my*5].exist = true;
		nowplay().block[mx + my*5].lv1_pat = 0;
		block[mx + my*5].fpat = 0;
		block[mx + my*5].speedy = 0.0f;
		block[mx + my*5].down_y = 128.0f;
		block[mx + my*5].down_mode = 1;
		
		int newblock_type = 0;

		///////////////////////////////////////////
		// ブロック画像の決定
		///////////////////////////////////////////
		if (nowplay().turn == 30) {
			for (int i=0; i<4; i++) {
				nowplay().block_color_total[i] = 0;
			}
		}
		// Before turn 30, even turns pick a random colour from 0 to 2, and odd turns pick the
		// least-used of colours 0 to 2. From turn 30 on, two turns in three pick randomly from 0
		// to 3, and every third turn picks the least-used of the four. Ties keep the lower colour.
		if (nowplay().turn < 30)
		{
			if ((data_cont.save1.nowplay.turn % 2) == 0) {
				newblock_type = UnityEngine.Random.Range(0,3);
			}
			else {
				int	a_total = nowplay().block_color_total[0];

				if (nowplay().block_color_total[1] < a_total) {
					a_total		= nowplay().block_color_total[1];
					newblock_type	= 1;								// ファミリー
				}
				if (nowplay().block_color_total[2] < a_total) {
					a_total		= nowplay().block_color_total[2];
					newblock_type	= 2;								// セイブツ
				}
			}
		}
		else 
		{
			if ((nowplay().turn % 3) != 0) {
				newblock_type = UnityEngine.Random.Range(0,4);
			}
			else {
				int	a_total = nowplay().block_color_total[0];

				if (nowplay().block_color_total[1] < a_total) {
					a_total			= nowplay().block_color_total[1];
					newblock_type	= 1;							// ファミリー
				}
				if (nowplay().block_color_total[2] < a_total) {
					a_total			= nowplay().block_color_total[2];
					newblock_type	= 2;							// セイブツ
				}
				if (nowplay().block_color_total[3] < a_total) {
					a_total			= nowplay().block_color_total[3];
					newblock_type	= 3;							// ブッ
				}
			}
		}

		nowplay().block[mx + my*5].color = newblock_type;
		nowplay().block_color_total[newblock_type]++;
		// ---ここまで---

		
		///////////////////////////////////////////
		/// 人口決定
		///////////////////////////////////////////
		int	level_num;
		// The level table row grows by one every 50 turns up to row 15, and once after_level
		// exceeds 10 row 15 is always used. The column cycles through the 16 entries by
		// cnt_new_block.
		int pt1 = nowplay().turn / 50;
		if (pt1 > 15) pt1 = 15;
		if (nowplay().after_level < 11) {
			level_num = data_cont.new_block_level_table[pt1, (nowplay().cnt_new_block) % 16];
			nowplay().block[mx + my*5].level = level_num;
			nowplay().block[mx + my*5].population = data_cont.level_limit[level_num];
			data_cont.save1.nowplay.cnt_new_block++;
		}
		else {
			level_num = data_cont.new_block_level_table[15, (nowplay().cnt_new_block) % 16];
			nowplay().block[mx + my*5].level = level_num;
			nowplay().block[mx + my*5].population = data_cont.level_limit[level_num];
			data_cont.save1.nowplay.cnt_new_block++;
		}
		// The new block's level is unlocked in the pedia.
		data_cont.pedia_open_level(level_num);
		// Tries up to 50 random values from 0 to 14. Values 0 to 2 are always accepted, and 3 to
		// 14 only when flg_challenge[value - 3] is set. If every try fails, lv1_pat stays 0.
		if (nowplay().block[mx + my*5].level == 1) {
			nowplay().block[mx + my*5].lv1_pat = 0;
			for (int ci=0; ci<50; ci++) {
				int tsd = UnityEngine.Random.Range(0, 15);
				if (tsd <= 2) {
					nowplay().block[mx + my*5].lv1_pat = tsd;
					break;
				}
				else {
					if (data_cont.save1.flg_challenge[tsd-3] > 0) {
						nowplay().block[mx + my*5].lv1_pat = tsd;
						break;
					}
				}
			}
		}
	}

	// =============================================================
	//　消滅、落下アニメシーケンス
	// =============================================================
	// ブロックタッチ
	private bool	judge_touch_is_in_field()
	{
		// A move always comes from a prior touch_read, which already enforces this 0–4 range.
		if ((touch1.mx >= 0) && (touch1.mx < 5) && (touch1.my >= 0) && (touch1.my < 5)) {
			return true;
		}
		return false;
	}
	private void	touch_data_to_current()
	{
		// Records the touched cell's colour and position. Every later flood fill and collect step
		// works from these saved values.
		data_cont.save1.nowplay.now_color = nowplay().block[touch1.mx + touch1.my*5].color;
		data_cont.save1.nowplay.current_mx = touch1.mx;
		data_cont.save1.nowplay.current_my = touch1.my;
	}
	private int	judge_collect_ok()	// つながるかどうかを判定するだけ
	{
		// check1 has to be cleared before each flood fill, since check_joint_one skips cells
		// already marked.
		for (int j=0; j<5; j++) {
			for (int i=0; i<5; i++) {
				block[i + j*5].check1 = false;
			}
		}

		int mx = nowplay().current_mx;
		int my = nowplay().current_my;

		check_joint_one(mx,my);
		// The start cell is unmarked so that only other cells count as a join.
		block[mx + my*5].check1 = false;
		
		bool	f1 = false;
		for (int j=0; j<5; j++) {
			for (int i=0; i<5; i++) {
				if (block[i + j*5].check1) {
					f1 = true;
				}
			}
		}
		if (f1 == false) { return 0; }
		// Returns the touched block's level, not a count of joined blocks. A joined block at level
		// 0 therefore looks the same as no join.
		return(nowplay().block[mx + my*5].level);
	}

	// 【重要】同じ色同士を集める
	private bool	collect_joint_same_color()
	{
		int mx = nowplay().current_mx;
		int my = nowplay().current_my;
		
		for (int j=0; j<5; j++) {
			for (int i=0; i<5; i++) {
				block[i + j*5].check1 = false;
			}
		}

		// The touched cell keeps its own population and adds that of every other cell in the
		// group, clearing those cells as it goes.
		int 	fpop = nowplay().block[mx + my*5].population;
		int		fpop_sub = nowplay().block[mx + my*5].population_sub;

		check_joint_one(mx,my);
		
		block[mx + my*5].check1 = false;
		
		data_cont.save1.nowplay.before_level = nowplay().block[mx + my*5].level;

		bool	f1 = false;
		for (int j=0; j<5; j++) {
			for (int i=0; i<5; i++) {
				if (block[i + j*5].check1) {
					// before_level becomes the highest level in the group.
					if (nowplay().before_level < nowplay().block[i+j*5].level) {
						data_cont.save1.nowplay.before_level = nowplay().block[i+j*5].level;
					}
					fpop += nowplay().block[i + j*5].population;
					fpop_sub += nowplay().block[i + j*5].population_sub;
					// Animates each merged block toward the touched cell using its colour and join
					// sprite.
					anim_cont.inst1.move_block_effect(i,j,mx,my,nowplay().now_color*16+block[i + j*5].fpat);
					reset_block(i,j, false);
					f1 = true;
				}
			}
		}
		if (f1 == false) { return false; }

		// The first time a group below level 10 reaches level 10 or above, it stops at exactly
		// level_limit[10], and the rest goes to population_sub. The population sums assume
		// level_limit[10] marks the start of level 10.
		if ((nowplay().before_level < 10) && (level_population(fpop) >= 10)) {
			nowplay().block[mx + my*5].population_sub = fpop - data_cont.level_limit[10];
			nowplay().block[mx + my*5].population = data_cont.level_limit[10];
			data_cont.save1.nowplay.after_level = 10;
		}
		else {
			nowplay().block[mx + my*5].population = fpop;
			nowplay().block[mx + my*5].population_sub = fpop_sub;
			// Otherwise the level follows the summed population, capped at 33.
			data_cont.save1.nowplay.after_level = level_population(fpop);
			if (nowplay().after_level > 33) {
				data_cont.save1.nowplay.after_level = 33;
			}
		}

		return true;
	}
	// 【重要】１ブロックの調査ルーチン
	private void	check_joint_one(int mx, int my)
	{
		// A recursive flood fill over 4-neighbours of now_color that sets check1 on every reached
		// cell. Colour 5 returns without marking even the start cell.
		int col = nowplay().now_color;
		if (col == 5) { return; }
		
		int no = mx + my*5;
		
		block[no].check1 = true;
		if (mx > 0 && block[no-1].check1 == false) {
			if (nowplay().block[no-1].color == col) {
				block[no-1].check1 = true;
				check_joint_one(mx-1, my);
			}
		}
		if (mx < 4 && block[no+1].check1 == false) {
			if (nowplay().block[no+1].color == col) {
				block[no+1].check1 = true;
				check_joint_one(mx+1, my);
			}
		}
		if (my > 0 && block[no-5].check1 == false) {
			if (nowplay().block[no-5].color == col) {
				block[no-5].check1 = true;
				check_joint_one(mx,my-1);
			}
		}
		if (my < 4 && block[no+5].check1 == false) {
			if (nowplay().block[no+5].color == col) {
				block[no+5].check1 = true;
				check_joint_one(mx,my+1);
			}
		}
	}
	
	// ブロック全てチェック	実際にはつながり数の計算だけ
	private int	check_joint_alot()
	{
		// Counts adjacent same-colour pairs. Each pair is seen from both cells, hence the halving:
		// two touching blocks give total 2 and a result of 1.
		int	total = 0;

		for (int j=0; j<5; j++) {
			for (int i=0; i<5; i++) {
				int	no = i + j*5;
				if (nowplay().block[no].color == 5) { continue; }				// 白ブロック
				if (i > 0) {
					if (nowplay().block[no].color == nowplay().block[no-1].color) {
						total++;
					}
				}
				if (i < 4) {
					if (nowplay().block[no].color == nowplay().block[no+1].color) {
						total++;
					}
				}
				if (j > 0) {
					if (nowplay().block[no].color == nowplay().block[no-5].color) {
						total++;
					}
				}
				if (j < 4) {
					if (nowplay().block[no].color == nowplay().block[no+5].color) {
						total++;
					}
				}
			}
		}
		return (total/2);
	}
	
	private void set_flying_effect()
	{
		// A 100-entry schedule indexed by turn % 100. 0 means nothing, 1 to 4 pick a bird, and 5
		// to 8 pick one of the other flying effects.
		int []eff1 = new int[] {
			1,0,0,0,0,2,6,3,5,0,1,0,4,0,0,2,0,3,0,0,1,0,0,5,7,2,8,0,0,0,1,0,3,0,0,2,0,4,5,0,1,0,3,0,6,2,5,0,0,0,
			1,0,0,0,0,2,6,3,5,0,1,0,4,0,8,2,0,3,0,0,1,0,0,5,0,2,1,2,3,4,0,7,0,8,0,2,0,2,5,0,1,0,3,0,6,2,5,0,0,0};
		
		switch (eff1[data_cont.save1.nowplay.turn % 100])
		{
		case 0: break;
		case 1:
			// Each effect plays only when general.enable_character_flying allows that character.
			if (general.enable_character_flying(0) == true) {
				anim_cont.inst1.bird_effect(0);
			}
			break;
		case 2:
			if (general.enable_character_flying(1) == true) {
				anim_cont.inst1.bird_effect(1);
			}
			break;
		case 3:
			if (general.enable_character_flying(2) == true) {
				anim_cont.inst1.bird_effect(2);
			}
			break;
		case 4:
			if (general.enable_character_flying(3) == true) {
				anim_cont.inst1.bird_effect(3);
			}
			break;
		case 5:
			if (general.enable_character_flying(4) == true) {
				anim_cont.inst1.effect_set(efftype.heri,0);
			}
			break;
		case 6:
			if (general.enable_character_flying(5) == true) {
				anim_cont.inst1.effect_set(efftype.jet,0);
			}
			break;
		case 7:
			if (general.enable_character_flying(6) == true) {
				anim_cont.inst1.effect_set(efftype.rainbow,0);
			}
			break;
		case 8:
			if (general.enable_character_flying(7) == true) {
				anim_cont.inst1.effect_set(efftype.airship,0);
			}
			break;
		default: break;
		}
	}

	// 市長パワー更新
	private void	check_years_bonus()
	{
		// From turn 100 on, every hundredth turn shows the bonus effect and adds one mayor power,
		// up to 99.
		if (nowplay().turn < 100) { return; }
		if ((nowplay().turn % 100) == 0) {
			anim_cont.inst1.effect_set(efftype.bonus, 0);
			if (nowplay().mayor_pow >= 99)	{ return; }
			data_cont.save1.nowplay.mayor_pow++;
			disp_ui();
		}
	}
	
	// ターンを足す
	public void add_turn()
	{
		// The year shown in the UI follows this counter, so the UI is refreshed here.
		data_cont.save1.nowplay.turn++;
		disp_ui();
	}
	// 建物出現演出
	private void levelup_building()
	{
		int	mx_l = nowplay().current_mx;
		int my_l = nowplay().current_my;
		int lvnow = nowplay().after_level;

		// The "new" marker appears only when pedia_open_level reports the level as newly opened.
		bool newopen = data_cont.pedia_open_level(nowplay().after_level);
		if (newopen) {
			anim_cont.inst1.effect_set(efftype.new1, new Vector3(mx_l * 128 + 28, -my_l * 128 - 20, -21 - my_l), 0);
		}
		
		if (lvnow == 10) {
			anim_cont.inst1.particle_effect3(mx_l,my_l);
		}
		if (lvnow >= 11) {
			anim_cont.inst1.particle_effect2(mx_l,my_l);
		}
		
		// Levels 11 to 16 give a medal only. Levels 17 to 19 also add 1 mayor power, level 20 adds
		// 2, levels 21 to 26 add 5 to 9 fewer than their level number, and levels 27 to 36 add 9
		// each.
		switch (lvnow)
		{
		case 11:
		case 13:
		case 14:
		case 15:
		case 16:
			anim_cont.inst1.medal_effect(lvnow, 0);
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN1);
			break;
		case 12:
			anim_cont.inst1.medal_effect(lvnow, 0);
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN4);
			break;
		case 17:
		case 18:
			anim_cont.inst1.medal_effect(lvnow, 1);
			data_cont.save1.nowplay.mayor_pow++;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 19:
			anim_cont.inst1.medal_effect(lvnow, 1);
			data_cont.save1.nowplay.mayor_pow++;
			if (nowplay().pic == 0) {
				sound_cont.instance1.PlaySound(sound_cont.SE_RUSSIA);
			}
			else {
				sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			}
			break;
		case 20:
			anim_cont.inst1.medal_effect(lvnow, 2);
			data_cont.save1.nowplay.mayor_pow += 2;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 21:
			anim_cont.inst1.medal_effect(lvnow, 3);
			data_cont.save1.nowplay.mayor_pow += 3;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 22:
			anim_cont.inst1.medal_effect(lvnow, 4);
			data_cont.save1.nowplay.mayor_pow += 4;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 23:
			anim_cont.inst1.medal_effect(lvnow, 5);
			data_cont.save1.nowplay.mayor_pow += 5;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 24:
			anim_cont.inst1.medal_effect(lvnow, 6);
			data_cont.save1.nowplay.mayor_pow += 6;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 25:
			anim_cont.inst1.medal_effect(lvnow, 7);
			data_cont.save1.nowplay.mayor_pow += 7;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 26:
			anim_cont.inst1.medal_effect(lvnow, 8);
			data_cont.save1.nowplay.mayor_pow += 8;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN2);
			break;
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
		case 32:
		case 33:
		case 34:
		case 35:
		case 36:
			anim_cont.inst1.medal_effect(lvnow, 9);
			data_cont.save1.nowplay.mayor_pow += 9;
			sound_cont.instance1.PlaySound(sound_cont.SE_FAN3);
			break;
		}
		// Mayor power is clamped to 99 after any bonus.
		if (nowplay().mayor_pow >= 99) {
			data_cont.save1.nowplay.mayor_pow = 99;
		}
		disp_ui();
	}

	// メッセージ表示
	public void disp_message_routine()							// ターン経過ごと
	{
		// Moves the tutorial forward by one turn and stores the step in the save. Each advance
		// clears the text and shows the next message 0.5 seconds later through Invoke.
		switch (data_cont.save1.nowplay.message)
		{
		case 0:
			mscnt = 0;
			text_message.text = null;
			data_cont.save1.nowplay.message++;
			Invoke("disp_message",0.5f);
			break;
		case 1:
			mscnt++;
			// Steps 1 and 2 each wait three turns before advancing.
			if (mscnt >= 3) {
				mscnt = 0;
				data_cont.save1.nowplay.message+=1;
				text_message.text = null;
				Invoke("disp_message",0.5f);
			}
			break;
		case 2:
			mscnt++;
			if (mscnt == 3) {
				mscnt = 0;
				data_cont.save1.nowplay.message+=1;
				text_message.text = null;
				Invoke("disp_message",0.5f);
			}
			break;
		case 3:
			// Step 3 waits for any block at level 10, and step 5 waits for at least two.
			if (alot_block(10) > 0) {
				data_cont.save1.nowplay.message+=1;
				text_message.text = null;
				Invoke("disp_message",0.5f);
			}
			break;
		case 4:
			data_cont.save1.nowplay.message+=1;
			text_message.text = null;
			Invoke("disp_message",0.5f);
			break;
		case 5:
			if (alot_block(10) >= 2) {
				data_cont.save1.nowplay.message+=1;
				text_message.text = null;
				Invoke("disp_message",0.5f);
			}
			break;
		case 6:
		case 7:
		case 8:
			data_cont.save1.nowplay.message+=1;
			text_message.text = null;
			Invoke("disp_message",0.5f);
			break;
		default:
			// Once the tutorial is done, a board with joins clears the prompt.
			if (check_joint_alot() != 0) {
				text_message.text = null;
			}
			break;
		}
		// With no joins left, message 10 (the delete prompt) is shown.
		if (check_joint_alot() == 0) {
			data_cont.save1.nowplay.message = 10;
			Invoke("disp_message",0.5f);
		}
	}
	private void disp_message()
	{
		// Looks up the current message number in both language rows, so every index used must fall
		// within the table.
		text_message.text = general.string_localize(mesdata[0,data_cont.save1.nowplay.message], mesdata[1, data_cont.save1.nowplay.message]);
	}
	public void disp_message_off()
	{
		text_message.text = null;
	}
	// 一番上のレベルがいくつあるか
	private int alot_block(int lv)
	{
		// Counts blocks at exactly level lv.
		int	linetotal = 0;
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				if (data_cont.save1.nowplay.block[mx + my*5].level == lv) {
					linetotal++;
				}
			}
		}
		return(linetotal);
	}

	private int alot_golden_block()
	{
		// Counts blocks at level 11 or above.
		int	linetotal = 0;
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				if (data_cont.save1.nowplay.block[mx + my*5].level >= 11) {
					linetotal++;
				}
			}
		}
		return(linetotal);
	}

	private int alot_block_level25_more()
	{
		// Counts blocks at level 25 or above.
		int	linetotal = 0;
		for (int my=0; my<5; my++) {
			for (int mx=0; mx<5; mx++) {
				if (data_cont.save1.nowplay.block[mx + my*5].level >= 25) {
					linetotal++;
				}
			}
		}
		return(linetotal);
	}

	// チャレンジ解放条件
	public void challenge_open()
	{
		// Sets challenge flags from the board and turn count. Flags are only ever set here, never
		// cleared, and appear_new_block reads them to choose level-1 patterns.
		if (alot_block(12) >= 2) data_cont.save1.flg_challenge[0] = 1;
		if (alot_block(13) >= 2) data_cont.save1.flg_challenge[1] = 1;
		if (alot_block(15) >= 2) data_cont.save1.flg_challenge[2] = 1;

		if (alot_block(11) >= 6) data_cont.save1.flg_challenge[3] = 1;
		if (alot_block(12) >= 4) data_cont.save1.flg_challenge[4] = 1;

		if (alot_block(13) >= 4) data_cont.save1.flg_challenge[5] = 1;
		if (alot_block(19) >= 2) data_cont.save1.flg_challenge[6] = 1;
		if (alot_block(17) >= 3) data_cont.save1.flg_challenge[7] = 1;
		if (alot_block(12) >= 8) data_cont.save1.flg_challenge[8] = 1;
		if (alot_golden_block() >= 15) data_cont.save1.flg_challenge[9] = 1;

		if (data_cont.save1.nowplay.turn >= 800) data_cont.save1.flg_challenge[10] = 1;
		if (alot_block_level25_more() > 0) data_cont.save1.flg_challenge[11] = 1;
	}
	
	// =============================================================
	//　プレーデータへのショートカット
	// =============================================================
	static private playdata		nowplay() {
		// All saved board state is reached through this shortcut.
		return(data_cont.save1.nowplay);
	}
}
