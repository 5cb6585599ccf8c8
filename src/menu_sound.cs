/*
 * Slides a sound-settings panel in and out with a frame-counted mode machine and lets the player
 * cycle sound-effect volume, music volume and music track. Each button changes the saved setting,
 * then disp_renew redraws the icons and caption and calls sound_cont to apply the volumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_sound : MonoBehaviour {

	[SerializeField]
	private GameObject	panel1;	
	private const float CLOSE_Y = 1080f;
	[SerializeField]
	private GameObject	btn_se	;
	[SerializeField]
	private GameObject	btn_bgm;	
	[SerializeField]
	private Text		txt_bgm;	
	
	int cnt;

	int nowmode = 1;
	int nextmode = -1;
	
	// Use this for initialization
	void Start () {
		panel1.transform.localPosition = new Vector3 (0f,CLOSE_Y,0f);	

		disp_renew ();
	}


	// Update is called once per frame
	void Update () {
		cnt++;
		
		switch (nowmode){
		case 0:			//lobby mode
			break;
		case 1:
			// First Update raises cnt to 1, so the panel starts sliding in on the eighth frame.
			if (cnt ==  8){
				nextmode = 2;
			}
			break;
		case 2:			//show window
			if (cnt ==  1){
				iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0f,56f,0f),"time", 0.3f,"easeType",iTween.EaseType.easeOutCubic));
				nextmode = 0;
				sound_cont.instance1.PlaySound (Snd.tab2);
			}
			break;
		case 3:		//close window			
			if (cnt ==  1){
				iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0f,CLOSE_Y,0f),"time", 0.3f,"easeType",iTween.EaseType.easeInCubic));
				sound_cont.instance1.PlaySound (Snd.tab2);
			}
			// main_cont is told to close 30 frames after the slide-out starts.
			if (cnt == 30){
				main_cont.inst.close_menu(main_mode.play);
			}
			
			break;
		}
		
		
		if (nextmode != -1) {
			nowmode = nextmode;
			nextmode = -1;
			cnt = 0;
		}
		
		
	}
	
	public void close_menu(){
		nextmode = 3;
	}

	public void disp_renew(){
		//btn_se..
		btn_se.GetComponent<Image>().sprite = general.sprite_from_file ("m_icon48", data_cont.save1.volume_se);
		btn_bgm.GetComponent<Image>().sprite = general.sprite_from_file ("m_icon48", data_cont.save1.volume_bgm);
		if (data_cont.save1.bgm_number == 0) {
			txt_bgm.text = "♫ BGM 1\nBy Ken Arimura";
		} else {
			txt_bgm.text = "♫ BGM 2\nBy Nash Music Library";
		}
		sound_cont.instance1.volume_change ();
	}

	public void push_volume_se(){
		// Each press steps the volume down 3, 2, 1, 0, then wraps to 3.
		data_cont.save1.volume_se--;
		if (data_cont.save1.volume_se < 0) {
			data_cont.save1.volume_se = 3;	
		}
		disp_renew ();
		sound_cont.instance1.PlaySound (Snd.ok);
	}

	public void push_volume_bgm(){
		data_cont.save1.volume_bgm--;
		if (data_cont.save1.volume_bgm < 0) {
			data_cont.save1.volume_bgm = 3;	
		}
		disp_renew ();

	}

	public void push_select(){
		// Track number cycles 0, 1, 0; bgm_play runs after the saved number changes.
		data_cont.save1.bgm_number++;
		if (data_cont.save1.bgm_number >= 2) {
			data_cont.save1.bgm_number = 0;	
		}
		disp_renew ();
		sound_cont.instance1.bgm_play ();
	}
}
