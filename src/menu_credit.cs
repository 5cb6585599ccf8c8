/*
 * Runs the credits scene with the same frame-counted states as the character menu: wait 8 frames,
 * slide the panel in, stay idle, then slide out and after 30 frames ask main_cont to close the
 * menu. OpenMailer opens a support mail whose body carries device details.
 */
using UnityEngine;

public class menu_credit : MonoBehaviour {

	private	const	string	MAIL_ADRESS="support@mail.example";
	private	const	float	CLOSE_Y=1080;

	[SerializeField]
	private GameObject	panel1;

	/// <summary>
	/// 1 waits, 2 opens, 0 is idle and 3 closes; -1 in nextmode means no change is pending.
	/// </summary>
	private int	nowmode=1;
	private int	nextmode=-1;

	private int cnt;
	
	// Use this for initialization
	void Start () {
		panel1.transform.localPosition=new Vector3(0,CLOSE_Y,0);
		}
	
	// Update is called once per frame
	void Update () {
	
		cnt++;

		switch(nowmode){
			
		case 0:

			break;

		case 1:	//wait 8cnt
			if(cnt==8){
				nextmode=2;
				}
			break;
			
		case 2:	//open
			if(cnt==1){
				iTween.MoveTo(panel1, iTween.Hash("position",new Vector3(0,56,0),"time",0.3f,"easeType",iTween.EaseType.easeOutQuart));
				sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);
				nextmode=0;
				}
			break;
			

		case 3:	//close
			if(cnt==1){
				iTween.MoveTo(panel1, iTween.Hash("position",new Vector3(0,CLOSE_Y,0),"time",0.3f,"easeType",iTween.EaseType.easeInQuart));
				sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);
				}
			if(cnt==30){
				main_cont.inst.close_menu(main_mode.play);
				}
			break;

			}


		// Applied after the switch with cnt zeroed, so the new state's cnt==1 block runs on the
		// next Update.
		if(nextmode!=-1){
			nowmode=nextmode;
			nextmode=-1;
			cnt=0;
			}

		}
	
	public	void	close_menu(){
		nextmode=3;
		}

	
	public void OpenMailer()
	{
		string subject = "SubaraCity ";
		
		//本文
		var deviceModel = UnityEngine.SystemInfo.deviceModel; //端末情報で調べる。
		var body = "\n---------------------\n";
		body += "Device   : " + deviceModel + "\n";//端末情報
		body += "OS       : " + UnityEngine.SystemInfo.operatingSystem + "\n";//OS
		body += "Ver      : " + 1.3f + "\n";

		body += "Language : " + Application.systemLanguage.ToString() + "\n";
		
		
		// Both parts are percent-encoded so that newlines and spaces survive inside the mailto
		// URL.
		body = System.Uri.EscapeDataString(body);
		subject = System.Uri.EscapeDataString(subject);
		
		Application.OpenURL("mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body);
		}
	}
