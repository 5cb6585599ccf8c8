/*
 * Drives a three-page how-to panel through a frame-counted mode machine. Each Update increments
 * cnt, runs the branch for nowmode, then applies any pending nextmode and resets cnt to 0, so a
 * branch's cnt == 1 work runs on the first frame after it is entered. Mode 1 waits, mode 2 slides
 * the panel in, modes 3 to 5 scroll sc_origin to pages 1 to 3, and mode 6 slides the panel out and
 * hands control back through main_cont. push_next and push_prev act only in idle mode 0, while
 * close_menu is accepted at any time.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_howto : MonoBehaviour
{
    /// <summary>
    /// Local y of the off-screen position: the panel starts here and returns here on close, while
    /// the open position is y 56.
    /// </summary>
    private const float CLOSE_Y = 1080f;

    [SerializeField] private GameObject panel1;
    [SerializeField] private GameObject sc_origin;
    [SerializeField] private GameObject picture1;
    [SerializeField] private GameObject picture2;
    [SerializeField] private GameObject picture3;
    [SerializeField] private GameObject picture;
    [SerializeField] private GameObject btn_next;
    [SerializeField] private GameObject btn_prev;
    [SerializeField] private GameObject btn_close;
    [SerializeField] private Text page_text;

    /// <summary>
    /// Frames since the current mode was entered; reset to 0 on each mode change.
    /// </summary>
    int cnt;
    int nowmode = 1;
    /// <summary>
    /// Pending mode, where -1 means none; branches and button handlers write it, and it is applied
    /// only at the end of Update.
    /// </summary>
    int nextmode = -1;
    /// <summary>
    /// Zero-based page index from 0 to 2, read by push_next and push_prev to pick the target mode.
    /// </summary>
    int now_pic;

    void Start()
    {
        panel1.transform.localPosition = new Vector3(0, CLOSE_Y, 0);
        // general.string_localize picks each sprite path by language, from a Japanese and an
        // English variant.
        picture1.GetComponent<Image>().sprite = Resources.Load<Sprite>(general.string_localize("img_menu/m_ui_howto1jp", "img_menu/m_ui_howto1en"));
        picture2.GetComponent<Image>().sprite = Resources.Load<Sprite>(general.string_localize("img_menu/m_ui_howto2jp", "img_menu/m_ui_howto2en"));
        picture3.GetComponent<Image>().sprite = Resources.Load<Sprite>(general.string_localize("img_menu/m_ui_howto3jp", "img_menu/m_ui_howto3en"));
        // While flg_howto_first is 0 the close button stays hidden, and only mode 5 (page 3) turns
        // it back on.
        if (data_cont.save1.flg_howto_first == 0) {btn_close.SetActive(false); }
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
                if (cnt == 8)
                {
                    nextmode = 2;
                    now_pic = 0;
                    sc_origin.transform.localPosition = new Vector3(0, 0, 0);
                }
                break;

            case 2:
                // メニュー表示
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, 56, 0), "time", 0.3f, "easeType", iTween.EaseType.linear));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                    // Goes straight to idle mode 0; the tween runs on by itself, so the page
                    // buttons respond while the panel is still sliding in.
                    nextmode = 0;

                    btn_prev.SetActive(false);
                    btn_next.SetActive(true);
                    // Shows a one-based count, e.g. now_pic 0 gives "1/3".
                    page_text.text = string.Format("{0}", now_pic + 1) + "/3";
                }
                break;

            case 3:
                // 1ページ目
                if (cnt == 1) { 
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                    now_pic = 0;
                    nextmode = 0;
                    btn_prev.SetActive(false);
                    btn_next.SetActive(true);
                    page_text.text = string.Format("{0}", now_pic + 1) + "/3";
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 4:
                // 2ページ目

                if (cnt == 1)
                {
                    // Each page sits 640 units left of the previous one, so page index n scrolls
                    // to x = -640 * n, giving 0, -640 and -1280.
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-640, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                    now_pic = 1;
                    nextmode = 0;
                    btn_prev.SetActive(true);
                    btn_next.SetActive(true);
                    page_text.text = string.Format("{0}", now_pic + 1) + "/3";
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 5:
                // 3ページ目

                if (cnt == 1)
                {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-1280, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                    now_pic = 2;
                    nextmode = 0;
                    btn_prev.SetActive(true);
                    btn_next.SetActive(false);
                    btn_close.SetActive(true);
                    page_text.text = string.Format("{0}", now_pic + 1) + "/3";
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 6:
                // 退避
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, CLOSE_Y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                }

                // Control returns 30 frames after the slide-out starts; at 30 frames per second
                // that is one second, well past the 0.3-second tween.
                if (cnt == 30)
                {
                    main_cont.inst.close_menu(main_mode.play);
                }

            break;
        }

        // The mode change is applied after the switch, so a mode queued this frame starts next
        // frame with cnt incremented to 1.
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
        // Not gated on nowmode, so it overwrites any pending mode and can cut into opening or a
        // page turn.
        nextmode = 6;
    }

    public void push_next()
    {

        if (nowmode != 0 )
        {
            // メニュー悲表示中は無効に
            return;
        }

        // Page index 0 queues mode 4 and index 1 queues mode 5; on the last page nothing is
        // queued.
        if (now_pic == 0)
        {
            nextmode = 4;
        }

        if (now_pic == 1)
        {
            nextmode = 5;
        }

    }

    public void push_prev()
    {
        if (nowmode != 0 )
        {
            // メニュー悲表示中は無効に
            return;
        }

        // Index 1 goes back to mode 3 and index 2 to mode 4; on the first page nothing is queued.
        if (now_pic == 1)
        {
            nextmode = 3;
        }

        if (now_pic == 2)
        {
            nextmode = 4;
        }
    }
}
