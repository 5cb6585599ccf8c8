/*
 * Runs the character menu scene. A per-frame state machine slides the panel in, pages a strip of
 * three 640-wide pages, and slides it out before asking main_cont to unload the scene. Buttons set
 * nextmode, and Update applies it at the end of the frame and zeroes cnt, so each state's cnt==1
 * block runs once on entry. set_first builds one marker per challenge flag, and disp_renew places
 * them and updates the eight ad-movie buttons; main_cont calls disp_renew again after a finished
 * rewarded video.
 */
using UnityEngine;

public class menu_cha : MonoBehaviour {

	/// <summary>
	/// Panel y when out of view; the panel starts here and returns here on close.
	/// </summary>
	private	const	float	CLOSE_Y=1080;

	[SerializeField]
	private GameObject	panel1;

	[SerializeField]
	private UnityEngine.UI.Text	text_title;

	/// <summary>
	/// State 1 waits, 2 opens, 0 is idle, 3 to 5 show pages 0 to 2 and 6 closes; nextmode -1 means
	/// no change is pending.
	/// </summary>
	private int	nowmode=1;
	private int	nextmode=-1;

	[SerializeField]
	private GameObject sc_origin;

	[SerializeField]
	private GameObject btn_next;

	[SerializeField]
	private GameObject btn_prev;

	[SerializeField]
	private GameObject	pf_mask;

	[SerializeField]
	private UnityEngine.UI.Button[]	btn_admovie;

	[SerializeField]
	private UnityEngine.UI.Text[]	text_ad;

	[SerializeField]
	private UnityEngine.UI.Text	text_admovie;

	/// <summary>
	/// One marker per challenge flag; 12 matches the loops in set_first and disp_renew.
	/// </summary>
	private	GameObject[]	sprites=new GameObject[12];


	private int cnt;
	/// <summary>
	/// Current page, 0 to 2.
	/// </summary>
	private int now_pic;

	public	static	menu_cha	inst;


	// Use this for initialization
	void Start () {
		inst=this;
		panel1.transform.localPosition=new Vector3(0,CLOSE_Y,0);
		set_first();
		}
	
	// Update is called once per frame
	void Update () {
	
		cnt++;

		switch(nowmode){
		case 0:
			// Every 30 frames while idle, the not-ready text is shown only when no rewarded video
			// is ready.
			if(cnt%30==0){
				if(main_cont.inst.unityads_is_ready()){
					text_admovie.GetComponent<UnityEngine.UI.Text>().enabled=false;
				}else{
					text_admovie.GetComponent<UnityEngine.UI.Text>().enabled=true;
				}
			}
			break;

		case 1:	//wait 8cnt
			if(cnt==8){
				nextmode=2;
				now_pic=0;
				}
			break;

		case 2:	//open
			if(cnt==1){
				// Slides the panel to y 56 and goes idle on the next frame.
				iTween.MoveTo(panel1, iTween.Hash("position",new Vector3(0,56,0),"time",0.3f,"easeType",iTween.EaseType.easeOutQuart));
				sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);
				nextmode=0;
				btn_prev.SetActive(false);
				btn_next.SetActive(true);
				text_title.text=general.string_localize("条件を満たした街を作ると\n新しいキャラクターが現れます。","If you make a city that meet the conditions,\nA new character will appear.");
				}
			break;


		case 3:	//now_pic 0
			if(cnt==1){
				// Each page moves the strip by -640: page 1 sits at x -640 and page 2 at -1280.
				// Each page state sets the buttons, with no prev on page 0 and no next on page 2,
				// then goes idle.
				iTween.MoveTo(sc_origin, iTween.Hash("position",new Vector3(0,0,0),"time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuart));
				now_pic=0;
				nextmode=0;
				btn_prev.SetActive(false);
				btn_next.SetActive(true);
				text_title.text=general.string_localize("条件を満たした街を作ると\n新しいキャラクターが現れます。","If you make a city that meet the conditions,\nA new character will appear.");
				sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);

				}
			break;



		case 4:	//now_pic 1
			if(cnt==1){
				iTween.MoveTo(sc_origin, iTween.Hash("position",new Vector3(-640,0,0),"time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuart));
				now_pic=1;
				nextmode=0;
				btn_prev.SetActive(true);
				btn_next.SetActive(true);
				text_title.text=general.string_localize("条件を満たした街を作ると\n新しいキャラクターが現れます。","If you make a city that meet the conditions,\nA new character will appear.");
				sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);
				}
			break;


		case 5:	//now_pic 2
			if(cnt==1){
				iTween.MoveTo(sc_origin, iTween.Hash("position",new Vector3(-1280,0,0),"time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuart));
				now_pic=2;
				nextmode=0;
				btn_prev.SetActive(true);
				btn_next.SetActive(false);
				text_title.text=general.string_localize("広告動画を見ると\n新しいキャラクターが現れます。","If you watch Ad movie,\nA new character will appear.");
				sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);
				}
			break;


		case 6:	//close
			if(cnt==1){
				iTween.MoveTo(panel1, iTween.Hash("position",new Vector3(0,CLOSE_Y,0),"time",0.3f,"easeType",iTween.EaseType.easeInQuart));
				sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);
				}
			if(cnt==30){
				// Runs at frame 30, after the 0.3 s slide, and leaves the unloading to main_cont.
				main_cont.inst.close_menu(main_mode.play);
				}
			break;

			}

		// The change is applied after the switch and cnt is zeroed, so the new state sees cnt 1 on
		// the next Update.
		if(nextmode!=-1){
			nowmode=nextmode;
			nextmode=-1;
			cnt=0;
			}
		
		}

	public	void	close_menu(){
		nextmode=6;
		}

	public	void	push_next(){
		// Ignored unless idle, so presses during a slide are dropped; page 0 goes to state 4 and
		// page 1 to state 5.
		if(nowmode!=0){
			return;
			}

		if(now_pic==0){
			nextmode=4;
			}
		
		if(now_pic==1){
			nextmode=5;
			}


		}

	public	void	push_prev(){
		// Also only when idle: page 1 goes back to state 3 and page 2 to state 4.
		if(nowmode!=0){
			return;
			}

		if(now_pic==1){
			nextmode=3;
			}
		if(now_pic==2){
			nextmode=4;
			}
		}

	/// <summary>
	/// Runs once from Start: creates 12 markers under the scrolling strip, hides the not-ready text
	/// until Update checks readiness, then draws the current state.
	/// </summary>
	public	void	set_first(){
		for(int i=0;i<12;i++){
			sprites[i]=Instantiate(pf_mask);
			sprites[i].transform.SetParent(sc_origin.transform);
			}

		text_admovie.text=general.string_localize("広告の準備ができていません。","Ad movie is not ready.");
		text_admovie.GetComponent<UnityEngine.UI.Text>().enabled=false;

		disp_renew();
		}

	public	void	disp_renew(){
		// Flags 0 to 5 go on page 0 at x 0 and flags 6 to 11 on page 1 at x 640, in rows 112 apart
		// from y 248 down to -312.
		disp_mark_clear(0,	0,	248,	data_cont.save1.flg_challenge[0]);
		disp_mark_clear(1,	0,	136,	data_cont.save1.flg_challenge[1]);
		disp_mark_clear(2,	0,	 24,	data_cont.save1.flg_challenge[2]);
		disp_mark_clear(3,	0,	-88,	data_cont.save1.flg_challenge[3]);
		disp_mark_clear(4,	0,	-200,	data_cont.save1.flg_challenge[4]);
		disp_mark_clear(5,	0,	-312,	data_cont.save1.flg_challenge[5]);

		disp_mark_clear(6,640,	248,	data_cont.save1.flg_challenge[6]);
		disp_mark_clear(7,640,	136,	data_cont.save1.flg_challenge[7]);
		disp_mark_clear(8,640,	 24,	data_cont.save1.flg_challenge[8]);
		disp_mark_clear(9,640,	-88,	data_cont.save1.flg_challenge[9]);
		disp_mark_clear(10,640,	-200,	data_cont.save1.flg_challenge[10]);
		disp_mark_clear(11,640,	-312,	data_cont.save1.flg_challenge[11]);

		// Eight ad-movie slots. A slot whose character is already enabled shows icon 14, a
		// disabled button and a full count; otherwise it shows icon 12, an enabled button and
		// watched/required, so 2 watched of 5 reads 2/5.
		for(int j=0;j<8;j++){
			if(general.enable_character_flying(j)){
				btn_admovie[j].GetComponent<UnityEngine.UI.Image>().sprite=general.sprite_from_file("m_icon48",14);
				btn_admovie[j].GetComponent<UnityEngine.UI.Button>().enabled=false;
				text_ad[j].text=string.Format("{0}",data_cont.ADMOVIE_TIME[j])+"/"+string.Format("{0}",data_cont.ADMOVIE_TIME[j]);
				}
			else{
				btn_admovie[j].GetComponent<UnityEngine.UI.Image>().sprite=general.sprite_from_file("m_icon48",12);
				btn_admovie[j].GetComponent<UnityEngine.UI.Button>().enabled=true;
				text_ad[j].text=string.Format("{0}",data_cont.save1.flg_admovie[j])+"/"+string.Format("{0}",data_cont.ADMOVIE_TIME[j]);
				}
			}
		}

	void disp_mark_clear(int sp_num,float x,float y,int clear){
		// A cleared flag shows icon 10 at x-250, otherwise icon 11 at x+232; flag 7 cleared lands
		// at (390, 136).
		if(clear!=0){
			sprites[sp_num].GetComponent<UnityEngine.UI.Image>().sprite=general.sprite_from_file("m_icon48",10);
			sprites[sp_num].transform.localPosition=new Vector3(x-250,y,0);
			}
		else{
			sprites[sp_num].GetComponent<UnityEngine.UI.Image>().sprite=general.sprite_from_file("m_icon48",11);
			sprites[sp_num].transform.localPosition=new Vector3(x+232,y,0);
			}
		}

	public	void	push_admovie(int num){
		// Stores the pressed slot in data_cont before asking main_cont to play the video, whose
		// finish handler then counts it.
		data_cont.current_admovie=num;
		main_cont.inst.unityads_show ();
		}
	}
