/*
 * Drives the game's top-level flow as a mode state machine stepped about 30 times a second. Update
 * collects frame time and calls main_frame, which runs the branch for the current main_mode;
 * mode_change zeroes the per-mode step counter, so each branch's cnt1==1 block runs once on entry.
 * Menus are separate scenes loaded additively by the open_*_menu methods and unloaded by
 * close_menu, which the shown menu scripts call once their close slide ends. Yes/no answers reach
 * the polling loop through the static yesno field set by button handlers. It also saves on pause
 * and quit, shares screenshots, and paces AdMob interstitials and Unity rewarded videos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class main_cont : MonoBehaviour {

	/// <summary>
	/// Local y positions for the slide-in panels: ON is the resting place on screen, OFF the start
	/// and end of the slide; dialog_gameover reuses them.
	/// </summary>
	public const int PANEL_YN_Y_ON=-472;
	public const int PANEL_YN_Y_OFF=-664;

	[SerializeField]
	private GameObject	back_title;

	[SerializeField]
	private GameObject canvus;

	[SerializeField]
	private GameObject panel_yn;
	[SerializeField]
	private GameObject panel_gameover;
	[SerializeField]
	private GameObject panel_select;

	[SerializeField]
	private UnityEngine.UI.Text	select_text;
	[SerializeField]
	private UnityEngine.UI.Text	dialog_text;

	[SerializeField]
	private GameObject	btn_pic1;
	[SerializeField]
	private GameObject	btn_pic2;
	[SerializeField]
	private GameObject	btn_medal;

	/// <summary>
	/// Steps spent in the current mode; zeroed by mode_change and incremented at the top of
	/// main_frame, so the first step in a mode sees 1.
	/// </summary>
	private int	cnt1;
	public	main_mode	mode;

	/// <summary>
	/// Answer from the last pressed dialog or selection button; static so button handlers write it
	/// and main_frame polls it, and each dialog clears it to unknown on entry.
	/// </summary>
	public static	flg_dialog	yesno=flg_dialog.unknown;

	public	static	main_cont	inst;

	/// <summary>
	/// Time collected since the last main_frame step.
	/// </summary>
	private	float	time1;

	/// <summary>
	/// Index of the newest screenshot file; static, so it restarts at 0 on each launch.
	/// </summary>
	private static int ssnum=0;

	private	bool	flg_medal_disp;

	private InterstitialAd admob_interstitial;

	/// <summary>
	/// Counts interstitial chances so that only every third one shows an ad.
	/// </summary>
	private int admob_interstitial_cnt;

	// Use this for initialization
	void Start () {
		// Published first so other scripts can reach this controller through inst.
		inst=this;

		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 30;


		panel_yn.SetActive(false);
		panel_gameover.SetActive (false);
		panel_select.SetActive (false);
		// Opaque title backdrop, so the fade at title step 60 starts from full alpha.
		back_title.GetComponent<SpriteRenderer>().color=new Color(1,1,1,1);

		btn_medal.SetActive (false);

		// The first interstitial is requested one second after start; later ones are requested
		// from HandleAdClosed.
		Invoke ("admob_RequestInterstitial", 1.0f);
		admob_interstitial_cnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		time1+=Time.deltaTime;
		// Fixed step of 1/30 s: at most one main_frame per Update, with the remainder carried
		// over; at 60 fps two deltas of about 0.0167 add up past the step, so a step runs on every
		// second Update.
		if(time1>0.0333333f){
			main_frame();
			time1-=0.0333333f;
			}

		// Escape, which is the back button on Android, saves before quitting so progress is kept.
		if (Input.GetKey(KeyCode.Escape)) {
			data_cont.Save ();
			Application.Quit ();
		}
	}

	void main_frame(){
		// The counter rises before the switch, so cnt1==1 tests fire on the first step after
		// mode_change.
		cnt1++;
		anim_cont.inst1.anim_routine();

		switch(mode){
		case	main_mode.init:
			// init moves on to title on its first step.
			if(cnt1==1){
				mode_change(main_mode.title);
				}

			break;

		case	main_mode.title:
			// At step 60, two seconds in, the title fades out over one second and title_close
			// destroys it once the fade ends.
			if(cnt1==60){
				iTween.FadeTo(back_title, iTween.Hash("alpha",0,"time",1.0f));
				Invoke("title_close",1.0f);

				// A saved game with turns resumes play; gameover zeroes turn before saving, so a
				// finished game goes to selection instead.
				if(data_cont.save1.nowplay.turn >0){
					mode_change(main_mode.play);
					play_cont.inst.nextmode=pmode.PMODE_START_SAVEDATA;
				}else{
					// flg_howto_first 0 means the how-to has not been seen; close_menu sets it to
					// 1 and sends the player to select.
					if (data_cont.save1.flg_howto_first == 0) {
						open_howto_menu ();
					} else {
						mode_change (main_mode.select);
					}

				}


				}


			break;
		case	main_mode.play:
			if(cnt1==1){
				// Touch setup runs once on entering play, then play_update runs every step.
				play_cont.inst.touch_init();
				}

			play_cont.inst.play_update();
			break;

		case	main_mode.mainmenu:
			break;
			
		case	main_mode.howto:

			break;

		case	main_mode.sound:
			break;

		case	main_mode.credit:
			break;
			
		case	main_mode.iap:
			break;

		case	main_mode.character:
			break;

		case	main_mode.pedia:
			break;

		case	main_mode.rank:
			break;

		case	main_mode.dialog_restart:
			// Each dialog mode follows one pattern: on its first step it sets the text, slides
			// panel_yn in and clears yesno; later steps poll yesno and slide the panel out and
			// switch mode once an answer arrives.
			if(cnt1==1){
				dialog_text.text=general.string_localize("ゲームを最初からやり直しますか？","Do you start over from beginning?");
				dialog_yesno(true);
				yesno=flg_dialog.unknown;
				}
			// yes_too is the second answer, the same value as no, which push_dialog_no sets.
			if(yesno==flg_dialog.yes_too){
				dialog_yesno(false);
				mode_change(main_mode.play);
				}
			if(yesno==flg_dialog.yes){
				dialog_yesno(false);
				// A confirmed restart resets the game and goes back to picture selection.
				play_cont.inst.game_initialize();
				mode_change(main_mode.select);
				sound_cont.instance1.PlaySound(sound_cont.SE_BOMB);
				}

			break;

		case	main_mode.dialog_delete:
			if(cnt1==1){
				dialog_text.text=general.string_localize("このブロックを消しますか？\n(市長マークを1つ使います)","Do you delete this block?\n(by consumes a mayor mark)");
				dialog_yesno(true);
				yesno=flg_dialog.unknown;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN2);
				// Dims the blocks, marks the selected cell and stops the flashing while the
				// question is open; both answers remove the cursor and restore full alpha.
				play_cont.inst.block_disp_select_alpha(0.4f);
				anim_cont.inst1.cursor_effect(data_cont.save1.nowplay.current_mx,data_cont.save1.nowplay.current_my);
				play_cont.inst.block_flash_effect(false);

				}
			if(yesno==flg_dialog.yes_too){
				anim_cont.inst1.delete_effect_type(efftype.cursor);
				play_cont.inst.block_disp_select_alpha(1.0f);
				dialog_yesno(false);
				mode_change(main_mode.play);
				// nextmode tells play_cont what to do once play resumes; the yes branch below
				// passes PMODE_DELETE instead.
				play_cont.inst.nextmode=pmode.PMODE_PLAY;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN3);

				}

			if(yesno==flg_dialog.yes){
				anim_cont.inst1.delete_effect_type(efftype.cursor);
				play_cont.inst.block_disp_select_alpha(1.0f);
				dialog_yesno(false);
				mode_change(main_mode.play);
				play_cont.inst.nextmode=pmode.PMODE_DELETE;

				}

			break;

		case	main_mode.dialog_level10:
			if(cnt1==1){
				dialog_text.text=general.string_localize("このレベル10のブロックを集めますか？","Do you collect level10 blocks?");
				dialog_yesno(true);
				yesno=flg_dialog.unknown;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN2);
				anim_cont.inst1.cursor_effect(data_cont.save1.nowplay.current_mx,data_cont.save1.nowplay.current_my);
				play_cont.inst.block_flash_effect(false);

				}
			if(yesno==flg_dialog.yes_too){
				anim_cont.inst1.delete_effect_type(efftype.cursor);
				dialog_yesno(false);
				mode_change(main_mode.play);
				play_cont.inst.nextmode=pmode.PMODE_PLAY;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN3);
				
				}

			if(yesno==flg_dialog.yes){
				anim_cont.inst1.delete_effect_type(efftype.cursor);
				dialog_yesno(false);
				mode_change(main_mode.play);
				// The yes branch hands PMODE_COLLECT to play_cont in place of PMODE_PLAY.
				play_cont.inst.nextmode=pmode.PMODE_COLLECT;
				
				}
			
			break;

		case	main_mode.dialog_purchase:
			if(cnt1==1){
				dialog_text.text=general.string_localize("手詰まりです。\n市長マークを購入しますか？","You can't collect block any more.\nWill you purchase mayor?");
				dialog_yesno(true);
				yesno=flg_dialog.unknown;
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN2);
				}
			if(yesno==flg_dialog.yes_too){
				dialog_yesno(false);
				// Declining the purchase ends the game.
				mode_change(main_mode.gameover);
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN3);
				}

			if(yesno==flg_dialog.yes){
				dialog_yesno(false);
				open_iap_menu_from_dialog();
				// Mode becomes iap here, so closing the purchase menu through close_menu later
				// switches to whatever mode its caller passes.
				play_cont.inst.playmode=pmode.PMODE_JUDGE_RESUME;
				}

			break;

		case	main_mode.gameover:
			if(cnt1==1){
				// One-shot game-over work: stop the music, open challenges, sort the ranking, then
				// zero the turn before saving so the next launch does not resume this game.
				sound_cont.instance1.bgm_onoff(false);
				sound_cont.instance1.PlaySound(sound_cont.SE_CLAP);
				sound_cont.instance1.PlaySound(sound_cont.SE_OVER);

				play_cont.inst.challenge_open();
				play_cont.inst.disp_message_off();
				data_cont.sort_ranking_data();

				data_cont.save1.nowplay.turn=0;
				data_cont.Save();
				}

			// fubuki_effect runs on every fourth step below 300: steps 4, 8, ..., 296, 74 calls.
			if(cnt1<300&&(cnt1%4)==0){
				anim_cont.inst1.fubuki_effect();
				}

			if(cnt1==90){
				// At step 90, three seconds in, the medal button appears and is marked shown.
				btn_medal.SetActive(true);
				flg_medal_disp=true;
				medal_disp(true);
				sound_cont.instance1.PlaySound(sound_cont.SE_HYOUKA);
				}

			if(cnt1==90){
				dialog_gameover(true);
				yesno=flg_dialog.unknown;
				}

			// The answer is taken only after step 120, one second after the panel appears; a press
			// before then stays in yesno and is acted on at step 121. The ranking scene loads
			// additively, and closing it later leads to select.
			if(cnt1>120&&(yesno==flg_dialog.yes)){
				dialog_gameover(false);
				mode_change(main_mode.rank_after_gameover);
				UnityEngine.SceneManagement.SceneManager.LoadScene(
					"menu_rank",UnityEngine.SceneManagement.LoadSceneMode.Additive
					);
				btn_medal.SetActive(false);
				sound_cont.instance1.PlaySound(sound_cont.SE_BTN2);

				}

			break;

		case main_mode.rank_after_gameover:
			break;

		case	main_mode.select:
			// On entering select the game is reset and the music stopped; the picture panel
			// appears 20 steps later.
			if(cnt1==1){
				yesno=flg_dialog.unknown;
				select_text.text=general.string_localize("絵柄を選んでください","Select Picture");
				play_cont.inst.game_initialize();
				sound_cont.instance1.bgm_onoff(false);
				}
			if(cnt1==20){
				panel_select.SetActive(true);
				}

			// yes picks picture 0 and yes_too picture 1; the chosen button grows from 0.75 to full
			// scale over 0.5 s and the panel closes when that ends.
			if(yesno==flg_dialog.yes){
				data_cont.save1.nowplay.pic=0;
				btn_pic1.transform.localScale=new Vector3(0.75f,0.75f,0.75f);
				iTween.ScaleTo(btn_pic1, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),"time",0.5f,"easeType",iTween.EaseType.easeInOutQuad));
				Invoke("panel_select_close",0.5f);

				}
			if(yesno==flg_dialog.yes_too){
				data_cont.save1.nowplay.pic=1;
				btn_pic2.transform.localScale=new Vector3(0.75f,0.75f,0.75f);
				iTween.ScaleTo(btn_pic2, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),"time",0.5f,"easeType",iTween.EaseType.easeInOutQuad));
				Invoke("panel_select_close",0.5f);

				}

			// Any answer starts a fresh game on the same step: play_cont begins with
			// PMODE_START_FIRST and this controller switches to play.
			if(yesno!=flg_dialog.unknown){
				sound_cont.instance1.PlaySound_one(sound_cont.SE_BTN2);
				play_cont.inst.nextmode=pmode.PMODE_NONE;
				play_cont.inst.playmode=pmode.PMODE_START_FIRST;
				mode_change(main_mode.play);
				}

			break;

		default:
			break;
			}
		}


	void panel_select_close(){
		panel_select.SetActive(false);
		}

	void title_close(){
		Destroy(back_title);
		}

	/// <summary>
	/// Zeroing cnt1 is what makes the entry blocks fire again; calling this with the current mode
	/// restarts that mode's entry.
	/// </summary>
	public void mode_change(main_mode m1){
		mode=m1;
		cnt1=0;
		}

	public void open_main_menu(){

		// The main menu opens only from normal play, not during dialogs or other play_cont phases.
		if(play_cont.inst.playmode!=pmode.PMODE_PLAY){
			return;
			}
		if(mode!=main_mode.play){
			return;
			}

		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_main",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.mainmenu);
		}

	/// <summary>
	/// Unloads the additive scene that belongs to the current mode, then moves to nextmode. howto
	/// and rank_after_gameover choose their own next mode and ignore nextmode. Closing sound,
	/// credit, character, pedia or rank counts toward an interstitial; mainmenu and iap do not.
	/// With no menu open, the default branch only switches to nextmode.
	/// </summary>
	public	void close_menu(main_mode nextmode){

		switch(mode){
		case	main_mode.mainmenu:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_main");
			break;
		case	main_mode.howto:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_howto");
			// The first how-to view leads to picture selection and marks the how-to seen; later
			// views return to play.
			if(data_cont.save1.flg_howto_first==0){
				mode_change(main_mode.select);
				data_cont.save1.flg_howto_first=1;
			}else{
				mode_change(main_mode.play);
			}
			Resources.UnloadUnusedAssets();
			return;
		case	main_mode.sound:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_sound");
			show_admob_interstitial ();
			break;
		case	main_mode.credit:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_credit");
			show_admob_interstitial ();
			break;
		case	main_mode.iap:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_iap");
			break;
		case	main_mode.character:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_character");
			show_admob_interstitial ();
			break;
		case	main_mode.pedia:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_pedia");
			show_admob_interstitial ();
			break;
		case	main_mode.rank:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_rank");
			show_admob_interstitial ();
			break;
		case	main_mode.rank_after_gameover:
			UnityEngine.SceneManagement.SceneManager.UnloadScene("menu_rank");
			mode_change (main_mode.select);
			Resources.UnloadUnusedAssets();
			return;
		default:
			break;
			}

		Resources.UnloadUnusedAssets();
		mode_change(nextmode);

		}
		
	/// <summary>
	/// Each opener returns if its menu is already open; otherwise it closes the current menu with
	/// close_menu(play), so only one menu scene is loaded, then loads its own scene additively and
	/// sets its mode.
	/// </summary>
	public void open_howto_menu(){

		if(mode==main_mode.howto){
			return;
			}

		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_howto",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.howto);
		}

	public void open_sound_menu(){
		if(mode==main_mode.sound){
			return;
			}

		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_sound",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.sound);

		}

	public void open_credit_menu(){
		if(mode==main_mode.credit){
			return;
			}
		
		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_credit",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.credit);
		
		}

	public void open_iap_menu(){
		if(mode==main_mode.iap){
			return;
			}
		
		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_iap",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.iap);
		}

	/// <summary>
	/// Loads the purchase menu straight from the purchase dialog, without the close_menu step the
	/// public openers take.
	/// </summary>
	void open_iap_menu_from_dialog(){
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_iap",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.iap);
		}

	public void open_cha_menu(){
		if(mode==main_mode.character){
			return;
			}
		
		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_character",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.character);
		}

	public void open_pedia_menu(){
		if(mode==main_mode.pedia){
			return;
			}
		
		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_pedia",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.pedia);
		}

	public void open_rank_menu(){
		if(mode==main_mode.rank){
			return;
			}
		
		close_menu(main_mode.play);
		UnityEngine.SceneManagement.SceneManager.LoadScene(
			"menu_rank",UnityEngine.SceneManagement.LoadSceneMode.Additive
			);
		mode_change(main_mode.rank);
		}


	/// <summary>
	/// Slides the yes/no panel between the two y positions over 0.3 s; hiding leaves it active and
	/// only moves it down.
	/// </summary>
	void dialog_yesno(bool onoff){
		if(onoff){
			panel_yn.SetActive(true);
			panel_yn.transform.localPosition=new Vector3(0,PANEL_YN_Y_OFF,0);
			iTween.MoveTo(panel_yn, iTween.Hash("position",new Vector3(0,PANEL_YN_Y_ON,0),"time",0.3f,"easeType",iTween.EaseType.easeOutQuart));
			}
		else{
			panel_yn.transform.localPosition=new Vector3(0,PANEL_YN_Y_ON,0);
			iTween.MoveTo(panel_yn, iTween.Hash("position",new Vector3(0,PANEL_YN_Y_OFF,0),"time",0.3f,"easeType",iTween.EaseType.easeInQuart));
			}
		}

	/// <summary>
	/// Button handlers only record the answer; main_frame acts on it at its next step.
	/// </summary>
	public	void	push_dialog_yes(){
		yesno=flg_dialog.yes;
		}

	public	void	push_dialog_no(){
		yesno=flg_dialog.no;
		}

	/// <summary>
	/// Shows the game-over panel with the same slide-in; hiding deactivates it at once.
	/// </summary>
	private	void	dialog_gameover(bool onoff){
		if(onoff){
			panel_gameover.SetActive(true);
			
			panel_gameover.SetActive(true);
			panel_gameover.transform.localPosition=new Vector3(0,PANEL_YN_Y_OFF,0);
			iTween.MoveTo(panel_gameover, iTween.Hash("position",new Vector3(0,PANEL_YN_Y_ON,0),"time",0.3f,"easeType",iTween.EaseType.easeOutQuart));
			}
		else{
			panel_gameover.SetActive(false);
			}

		}

	public void push_share(){
		// Runs as a coroutine because the capture has to wait for the end of a frame.
		StartCoroutine(sns_share());
		}

	/// <summary>
	/// 画面をキャプチャしてSNS投稿
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator sns_share()
	{
		
		// Deletes the previous numbered capture before making the next, so captures from this run
		// do not pile up.
		string fileName_old="subara_screenshot" + string.Format("{0}",ssnum) + ".png";
		System.IO.File.Delete(Application.persistentDataPath + "/" + fileName_old);

		ssnum++;

		string fileName="subara_screenshot" + string.Format("{0}",ssnum) + ".png";

		// 撮ってー
		yield return new WaitForEndOfFrame();
		Application.CaptureScreenshot(fileName);
		yield return new WaitForEndOfFrame();

		// SNS投稿貼ってー
		var shareText =
			general.string_localize("こんな街をつくりました。#SubaraCity \n【iOS】https://store.example/ios \n【Android】https://store.example/android \n","Look! I made my City. #SubaraCity \n【iOS】https://store.example/ios \n【Android】https://store.example/android \n");
		string shareUrl =null;

		// The share path is built under persistentDataPath with the same name the capture used.
		var shareImgPath =Application.persistentDataPath + "/" + fileName;
		SocialConnector.Share(shareText, shareUrl, shareImgPath);

		}

	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){
			Debug.Log("バックグランドに移行したよ");
			// On pause, prepare_for_save runs before Save, so progress is written while the app is
			// in the background.
			play_cont.inst.prepare_for_save();

			data_cont.Save();
			}
		else{
			Debug.Log("バックグランドから復帰したよ");

			}
		}

	public	void	push_btn_medal(){
		// Toggles the medal image on each press.
		if(flg_medal_disp){
			flg_medal_disp=false;
			medal_disp(false);
			}
		else{
			flg_medal_disp=true;
			medal_disp(true);
			}
		}

	public	void	medal_disp(bool onoff){
		// Shown: the sprite from the m_hyouka sheet at the index get_medal returns, opaque and
		// tilted 15 degrees. Hidden: sprite cleared and colour fully transparent, while the button
		// itself stays active.
		if(onoff){
			btn_medal.GetComponent<UnityEngine.UI.Image>().sprite=general.sprite_from_file(
				"m_hyouka",data_cont.get_medal());
			btn_medal.GetComponent<UnityEngine.UI.Image>().color=new Color(1,1,1,1);
				btn_medal.transform.localRotation=Quaternion.Euler(0,0,15);
			}
		else{
			btn_medal.GetComponent<UnityEngine.UI.Image>().sprite=null;
			btn_medal.GetComponent<UnityEngine.UI.Image>().color=new Color(0,0,0,0);
			}
		}

	public void show_admob_interstitial(){

		//広告除外購入で広告表示をキャンセル
		if (data_cont.save1.flg_remove_ads == true) {
			return;
			}

		admob_interstitial_cnt++;
		if(admob_interstitial_cnt>=3){
			admob_interstitial_cnt=0;
			}
			
		if(admob_interstitial_cnt==0){
			if (admob_interstitial.IsLoaded ()) {
				admob_interstitial.Show ();
			}
		}

		
	}

	/// <summary>
	/// Creates a new interstitial, loads it with an empty request and subscribes HandleAdClosed,
	/// which destroys it and calls this again, so a fresh ad starts loading after each one is
	/// closed.
	/// </summary>
	private	void admob_RequestInterstitial()
	{	
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

		// Create an empty ad request.
		admob_interstitial = new InterstitialAd(adUnitId);

		AdRequest request = new AdRequest.Builder().Build();

		admob_interstitial.LoadAd(request);

		admob_interstitial.OnAdClosed+=HandleAdClosed;
		

		}

	private void HandleAdClosed(object sender, System.EventArgs e)
	{
		admob_interstitial.Destroy();
		admob_RequestInterstitial();
		}

	//ユニティ広告
	//広告の準備ができているならtrue
	public bool unityads_is_ready(){
		// Polled by menu_cha to show or hide its ad-not-ready text.
		return UnityEngine.Advertisements.Advertisement.IsReady ("rewardedVideo");
		}

	//ユニティ動画広告開始
	public	void	unityads_show(){
		// If no rewarded video is ready, nothing happens and no result callback runs.
		if (UnityEngine.Advertisements.Advertisement.IsReady ("rewardedVideo")) {
			var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
			UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", options);
			} 
		}

	//ユニティ動画広告結果ハンドラ
	void HandleShowResult (UnityEngine.Advertisements.ShowResult result	)
	{
		// Only a finished video counts: the count is added and saved, then the character menu
		// redraws; skipped and failed views change nothing. The redraw relies on menu_cha.inst,
		// set when the character menu starts, and the shown caller is that menu's push_admovie.
		switch (result) {
		case UnityEngine.Advertisements.ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			//広告最後までみたら、動画カウントアップ
			data_cont.add_admovie_count ();
			//データのカウントアップを保存
			data_cont.Save();
			menu_cha.inst.disp_renew ();
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	}
