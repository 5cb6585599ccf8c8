/*
 * Shows a sliding panel listing 30 saved ranking slots, lets the player drag-scroll the list with
 * inertia, and expands a tapped row to show that city's 5x5 block map beneath it. Update runs a
 * frame-counted mode machine: after an 8-frame wait the panel slides in, then touch_read scrolls
 * the list every frame until close_menu asks for mode 3, which slides the panel out, destroys the
 * rows and hands control back to main_cont. Row buttons call push_rank_panel, which goes through
 * move_rank_panel to collapse any open row and open the new one with open_city and block_disp.
 * Scroll state in spdy and flg_sc gates taps, so a drag or a fling does not open a city.
 */
using UnityEngine;
using UnityEngine.UI ;
using UnityEngine.Advertisements ;

public class menu_rank : MonoBehaviour {

	/// <summary>
	/// Gap opened below a row when its city is shown; later rows and under_cover move down by this
	/// on open and back up by it on close.
	/// </summary>
	private const float city_height = 608f;
	private const float rank_height = 112f;

	private const float CLOSE_Y = 1080f;

	[SerializeField]
	private GameObject	panel1;
	[SerializeField]
	private GameObject 	sc_origin;
	[SerializeField]
	private GameObject 	pf_rank;
	[SerializeField]
	private GameObject	city_origin;
	[SerializeField]
	private GameObject	pf_block;
	[SerializeField]
	private GameObject 	under_cover;
	[SerializeField]
	private GameObject 	mark_new;

	/// <summary>
	/// rank_pl has one row per ranking slot, index matching data_cont.save1.rank; block_obj is a
	/// pool of 25 tiles built once and reused for whichever city is open, indexed [row j, column
	/// i].
	/// </summary>
	GameObject[] rank_pl = new GameObject[30];
	GameObject[,] block_obj = new GameObject[5,5];

	//context..
	int cnt;
	float spdy;
	bool touch_flg;
	/// <summary>
	/// Index of the expanded row, or -1 when none is open; also picks the scroll upper bound in
	/// touch_read.
	/// </summary>
	int now_open_panel;
	bool touch_enable;
	bool flg_sc;
	Vector3 tpos_now, tpos_first, scrpos1;

	/// <summary>
	/// Starting in mode 1 makes the panel wait 8 frames before sliding in.
	/// </summary>
	int nowmode = 1;
	int nextmode = -1;
			
	void Start () {
		panel1.transform.localPosition = new Vector3 (0f,CLOSE_Y,0f);	

		block_init ();
		set_rank_panel ();

		under_cover.transform.SetSiblingIndex (40);

		// Parks city_origin 360 below row 0, the same offset open_city uses for the chosen row.
		city_origin.transform.localPosition = rank_pl[0].transform.localPosition;
		city_origin.transform.localPosition += new Vector3 (0f,-360f,0f);
		sc_origin.transform.localPosition= new Vector3 (0f,0f,0f);

		spdy = 0;
		now_open_panel = -1;
		touch_enable = true;
		flg_sc = false;
	}

	void touch_read(){
		//touchおしているか・・
		Vector3 tpos_nowraw;
		tpos_nowraw = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		// Only presses inside the list band (world y between -286 and 560) drag the list; outside
		// it the list coasts as if released.
		if (Input.GetMouseButton(0) && (tpos_nowraw.y>-286f && tpos_nowraw.y<560f)){
			tpos_now = tpos_nowraw;
			
			// First frame of a press: stop inertia and record the finger and list start, so the
			// list y is start y plus total finger travel.
			if (touch_flg==false){
				spdy = 0;

				tpos_first = tpos_nowraw;
				scrpos1 = sc_origin.transform.localPosition;
				touch_flg = true;
				flg_sc = false;
				
			}
			
			sc_origin.transform.localPosition = new Vector3 (0f,  tpos_now.y -tpos_first.y + scrpos1.y ,0f);	
			// Once the finger has moved more than 2 units, flg_sc stays set until the next press,
			// so push_rank_panel ignores the release tap.
			if (Mathf.Abs(tpos_now.y -tpos_first.y)>2f){
				flg_sc = true;
			}
			
		} else {
			if (touch_flg==true){
				//ここでスピードを計算する．．
//(-)は上、（+）は下である
				spdy = tpos_nowraw.y - tpos_now.y;
				touch_flg = false;
			}
			
			sc_origin.transform.localPosition += new Vector3 (0f,spdy,0f);	
			spdy *=0.94f;
			// Soft bounds: past 288 at the bottom or the upper limit, 20% of the overshoot is
			// pulled back each frame. The upper limit is 2880 with no city open and 3520 with one
			// open, leaving room for the inserted map.
			if (sc_origin.transform.localPosition.y < (0f +288f)){
				sc_origin.transform.localPosition += new Vector3 (0f, ((0f +288f) - sc_origin.transform.localPosition.y)*0.2f, 0f);	
			}
			if (now_open_panel == -1) {
				if (sc_origin.transform.localPosition.y > 2880f){
					sc_origin.transform.localPosition += new Vector3 (0f, (2880f - sc_origin.transform.localPosition.y)*0.2f, 0f);	
				}
			} else {
				if (sc_origin.transform.localPosition.y > 3520f){
					sc_origin.transform.localPosition += new Vector3 (0f, (3520f - sc_origin.transform.localPosition.y)*0.2f, 0f);	
				}
			}

		}
		
	}
	
	/// <summary>
	/// Invoked 0.8 s after move_rank_panel so taps stay locked while the open and close tweens
	/// play.
	/// </summary>
	void set_touch_enable_on(){
		touch_enable = true;
	}
	
	// Update is called once per frame
	void Update () {
		cnt++;

		switch (nowmode){
		case 0:		//lobby mode
			touch_read ();
			break;
		case 1:
			if (cnt ==   8){
				nextmode = 2;
			}
			break;
		case 2:			//show window
			// cnt is 1 on the first frame of a new mode, so these actions run once.
			if (cnt ==  1){
				iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0f,56f,0f),"time", 0.3f,"easeType",iTween.EaseType.easeOutCubic));
				sound_cont.instance1.PlaySound (Snd.tab2);
				// A nowrank from 0 to 29 opens that row automatically; 30 opens nothing. This call
				// bypasses touch_enable.
				if (data_cont.nowrank >= 0 && data_cont.nowrank < 30){
					move_rank_panel(data_cont.nowrank);
				}
				nextmode = 0;
			}
			break;
		case 3:		//close window			
			if (cnt ==  1){
				iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0f,CLOSE_Y,0f),"time", 0.3f,"easeType",iTween.EaseType.easeInCubic));
				sound_cont.instance1.PlaySound (Snd.tab2);

				data_cont.reset_rank_new();
			}
			// 30 frames after the slide-out starts, the rows are destroyed; the pooled block tiles
			// are kept.
			if (cnt == 30){
				for (int i=0;i<30;i++){
					Destroy (rank_pl[i]);
				}
				main_cont.inst.close_menu(main_mode.play);
			}

			break;
		}


		// Mode changes are applied at the end of the frame and reset cnt, so each case first runs
		// with cnt equal to 1.
		if (nextmode != -1) {
			nowmode = nextmode;
			nextmode = -1;
			cnt = 0;
		}

		
	}

	public void close_menu(){
		nextmode = 3;
	}
	
	
	public void push_rank_panel(int n){
		if (touch_enable == false){
			return;
		}
		// A press that turned into a drag does not count as a tap.
		if (flg_sc==true){
			return ;
		}
		touch_enable = false;

		move_rank_panel (n);
		sound_cont.instance1.PlaySound (Snd.open);
		
	}
	
	public void move_rank_panel(int n){

		//スクロールなら動かない．．．
		if (spdy > 0.1f || spdy < -0.1f){
			touch_enable = true;
			return;
		}

		// Three cases: nothing open opens n; tapping the open row only collapses it; another row
		// collapses first, then opens n after 0.5 s so the 0.3 s collapse tween finishes.
		if (now_open_panel == -1) {		//none open
			now_open_panel = n;
			open_city();
		} else {						//close
			for (int i=(now_open_panel +1);i<30;i++){
				iTween.MoveBy (rank_pl[i], iTween.Hash ("y",city_height, "time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuad)); 
			}
			iTween.MoveBy (under_cover, iTween.Hash ("y",city_height, "time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuad)); 
			if (now_open_panel!=n){
				now_open_panel = n;
				Invoke ("open_city", 0.5f);		
			}  else {
				now_open_panel = -1;
			}
		}

		Invoke("set_touch_enable_on",0.8f);

	}
	
	/// <summary>
	/// Scrolls the list so the row sits in view at y = 360 + n*112 - 32; e.g. n = 3 gives 664.
	/// </summary>
	public void open_city(){

		block_disp ();

		city_origin.transform.localPosition = rank_pl[now_open_panel].transform.localPosition;
		city_origin.transform.localPosition += new Vector3 (0f,-360f,0f);
		iTween.MoveTo(sc_origin , iTween.Hash("position", new Vector3(0f,360f + now_open_panel*rank_height - 32f ,0f),"time", 0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuad)); 
		for (int i=(now_open_panel +1);i<30;i++){
			iTween.MoveBy (rank_pl[i], iTween.Hash ("y",-city_height, "time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuad)); 
		}

		iTween.MoveBy (under_cover, iTween.Hash ("y",-city_height, "time",0.3f,"islocal",true,"easeType",iTween.EaseType.easeOutQuad)); 

	}

	private void block_init(){
		//blockを生成してしまおう．．．
		for (int j = 0; j <5; j++) {
			for (int i = 0; i <5; i++) {
				block_obj[j,i] = Instantiate (pf_block);
				block_obj[j,i].transform.SetParent (city_origin.transform);
				block_obj[j,i].SetActive(false);
			}
		}
	}

	public void block_disp(){
		for (int j = 0; j <5; j++) {
			for (int i = 0; i <5; i++) {
			
				//位置を整える
				block_obj[j,i].SetActive(true);
				// 128-unit grid centred on city_origin: (i 0, j 0) sits at (-256, 256) and (4, 4)
				// at (256, -256); the save data is row-major, index i + j*5.
				block_obj[j,i].transform.localPosition = new Vector3 (i*128 - 256 , -j * 128 + 256, 100f);
				block_obj[j,i].GetComponent <Image> ().sprite = general.sprite_block (data_cont.save1.rank [now_open_panel].block [i + j * 5].color * 16);
				// Tiles are enlarged by 1% so neighbouring 128-unit tiles overlap slightly.
				block_obj[j,i].transform.localScale = new Vector3(1.01f,1.01f,1.00f);

				
				//上に乗るもの
				int	lvl = data_cont.save1.rank [now_open_panel].block [i + j * 5].level;
				int pat = data_cont.save1.rank [now_open_panel].block [i + j * 5].lv1_pat;
				Transform build = block_obj[j,i].transform.FindChild ("build");


				build.GetComponent <Image>().sprite = general.sprite_buidings(lvl,pat);
				RectTransform rt = build.GetComponent(typeof(RectTransform)) as RectTransform;
				// Sizes the building image to its sprite's own pixel rect before any scale is
				// applied.
				rt.sizeDelta = new Vector2(general.sprite_buidings(lvl,pat).rect.width, general.sprite_buidings(lvl,pat).rect.height);


				// flg_small 1 draws buildings at half scale using row 1 of buid_dy; level is
				// 1-based, so level 1 reads column 0.
				if (data_cont.save1.flg_small == 1){
					build.transform.localPosition = new Vector3(0f,general.buid_dy[1,lvl-1],build.transform.localPosition.z );	
					build.transform.localScale = new Vector3(0.5f,0.5f,1f);
				} else {
					build.transform.localPosition = new Vector3(0f,general.buid_dy[0,lvl-1],build.transform.localPosition.z );	
					build.transform.localScale = new Vector3(1f,1f,1f);
				
				}
				
			}
		}
		
	}

	public void push_share(){
		main_cont.inst.push_share ();

	}

	public void set_rank_panel(){

		for (int i = 0; i < 30; i++) {
			rank_pl[i] = Instantiate (pf_rank);
			rank_pl[i].transform.SetParent (sc_origin.transform);
			// Rows stack downward 112 apart under sc_origin, so moving sc_origin scrolls them all.
			rank_pl[i].transform.localPosition =  new Vector3 (0, -i*rank_height, 0);

			// A turn of 0 marks an empty slot: blank sprite, hidden texts and no click listener.
			if (data_cont.save1.rank[i].turn == 0){
				set_panel_empty(i);
			} else {
				//背景
				if (data_cont.save1.rank[i].pic == 0){
					rank_pl[i].transform.GetComponent<Image>().sprite = Resources.Load("img_menu/m_rank1", typeof(Sprite)) as Sprite;
				} else {
					rank_pl[i].transform.GetComponent<Image>().sprite = Resources.Load("img_menu/m_rank2", typeof(Sprite)) as Sprite;
				}
				//文字を出す
				rank_pl[i].transform.FindChild ("txt_num").GetComponent<Text>().text = string.Format("{0}",i+1);
				rank_pl[i].transform.FindChild ("txt_population").GetComponent<Text>().text = string.Format("{0:N0}",data_cont.save1.rank[i].population);
				rank_pl[i].transform.FindChild ("txt_year").GetComponent<Text>().text = string.Format("{0}",data_cont.save1.rank[i].turn + 2000);
				rank_pl[i].transform.FindChild ("medal").GetComponent<Image>().sprite = general.sprite_from_file("m_hyouka",data_cont.save1.rank[i].medal);
				// A fresh copy per iteration gives each listener its own index; capturing i would
				// leave every listener seeing the final loop value, 30.
				int j = i;
				rank_pl[i].GetComponent<Button>().onClick.AddListener(() => push_rank_panel(j));
			}

		}
		//もしNEWならマークする
		if (data_cont.nowrank == 30) {
			mark_new.SetActive (false);
		} else {
			mark_new.SetActive (true);
			mark_new.transform.localPosition = new Vector3 (-272, (8- data_cont.nowrank *rank_height), 0);	
			mark_new.transform.SetSiblingIndex(50);
		}
	}

	public void set_panel_empty(int i){
		
		rank_pl[i].transform.GetComponent<Image>().sprite = Resources.Load("img_menu/m_rank0", typeof(Sprite)) as Sprite;
		rank_pl[i].transform.FindChild ("txt_num").GetComponent<Text>().enabled= false;
		rank_pl[i].transform.FindChild ("txt_population").GetComponent<Text>().enabled= false;
		rank_pl[i].transform.FindChild ("txt_year").GetComponent<Text>().enabled= false;
		rank_pl[i].transform.FindChild ("txt_num").GetComponent<Text>().enabled= false;		
		rank_pl[i].transform.FindChild ("medal").GetComponent<Image>().enabled= false;
	}

	public void push_small(){
		// Any value other than 0 switches back to 0.
		if (data_cont.save1.flg_small == 0) {
			data_cont.save1.flg_small = 1;
		} else {
			data_cont.save1.flg_small = 0;
		}
		// With no city open there is nothing to redraw; open_city draws the chosen size.
		if (now_open_panel != -1) {
			block_disp();
		}
		sound_cont.instance1.PlaySound (Snd.shogeki);
	}
}
