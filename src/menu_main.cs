/*
 * Controls the main menu panel. Start sets frame pacing and loads a language-specific image.
 * Update then runs a frame-counted mode machine: it waits 4 frames, slides the panel in, and on
 * close slides it out and, after 30 frames, tells main_cont which mode to return to. The open_*
 * handlers only forward to main_cont.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_main : MonoBehaviour
{
    private const float CLOSE_Y = 1080f;

    [SerializeField] private GameObject panel1;
    [SerializeField] private GameObject image;

    int cnt;
    int nowmode = 1;
    int nextmode = -1;

    void Start()
    {
        // These are global settings, so they also pace the frame-count delays used by every menu's
        // Update.
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 30;
        panel1.transform.localPosition = new Vector3(0, CLOSE_Y, 0);
        image.GetComponent<Image>().sprite = Resources.Load<Sprite>(general.string_localize("img_menu/m_ui_main","img_menu/m_ui_main_en"));
    }

    // Update is called once per frame
    void Update()
    {
        cnt++;

        switch (nowmode)
        {
            default:
                // 標準
                break;

            case 1:
                // 最初の移動を待つ
                if (cnt == 4)
                {
                    // Waits 4 frames, against the 8 used by the other menus here.
                    nextmode = 2;
                }
                break;

            case 2:
                // メニュー表示
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, 56, 0), "time", 0.3f, "easeType", iTween.EaseType.linear));
                    // No nextmode is set, so the machine stays in mode 2; cnt keeps rising, but
                    // only its first frame does anything.
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                }
                break;

            case 3:
                // 退避
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, CLOSE_Y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                }

            if (cnt == 30)
            {
                main_cont.inst.close_menu(main_mode.play);
            }

            break;

            // Same slide-out as mode 3, but it returns main_mode.dialog_restart instead of
            // main_mode.play; push_restart queues it.
            case 4:
                // 退避
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, CLOSE_Y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                }

            if (cnt == 30)
            {
                main_cont.inst.close_menu(main_mode.dialog_restart);
            }

            break;
        }

        if (nextmode != -1)
        {
            // モード変更
           nowmode = nextmode;
           nextmode = -1;
           cnt = 0;
        }

    }

    public void close_menu()
    {
        // Like push_restart, this is not gated on nowmode, so either can be queued while the panel
        // is still sliding in.
        nextmode = 3;
    }

    public void open_howto_menu()
    {
        main_cont.inst.open_howto_menu();
    }

    public void open_sound_menu()
    {
        main_cont.inst.open_sound_menu();
    }

    public void open_credit_menu()
    {
        main_cont.inst.open_credit_menu();
    }

    public void open_iap_menu()
    {
        main_cont.inst.open_iap_menu();
    }

    public void open_cha_menu()
    {
        main_cont.inst.open_cha_menu();
    }

    public void open_pedia_menu()
    {
        main_cont.inst.open_pedia_menu();
    }

    public void open_rank_menu() {
        main_cont.inst.open_rank_menu();
    }

    public void push_review()
    {
        // Opens a fixed external store page through the platform URL handler; the menu stays open.
        Application.OpenURL("https://play.google.com/apps/testing/com.nordatec.subaracity");
    }

    public void push_restart()
    {
        nextmode = 4;
    }
}
