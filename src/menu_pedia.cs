/*
 * Runs a six-page picture book of buildings with two switchable picture sets, covering each entry
 * that is not yet open with a mask tile. Start builds 33 mask tiles under sc_origin, restores the
 * saved set, lays out and sizes the tiles, and hides those whose entries the save marks open.
 * Update runs the shared frame-counted mode machine. Mode 1 waits 8 frames and sets page 1, mode 2
 * slides the panel in, modes 3 to 8 scroll to pages 1 to 6 through set_page, and mode 10 slides
 * out and returns to play. push_next, push_prev and push_close act only in idle mode 0, while
 * change_pic swaps the set at any time.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_pedia : MonoBehaviour
{
    private const float CLOSE_Y = 1080f;

    [SerializeField] private GameObject panel1;
    [SerializeField] private GameObject btn_pic;
    [SerializeField] private GameObject btn_next;
    [SerializeField] private GameObject btn_prev;
    [SerializeField] private GameObject pf_panel;
    [SerializeField] private Text title_text;
    [SerializeField] private Text page_text;
    [SerializeField] private GameObject sc_origin;
    /// <summary>
    /// One image per page; set_picture writes entries 0 to 5, so at least six are needed.
    /// </summary>
    [SerializeField] private GameObject[] picture;

    /// <summary>
    /// Indexed [set, page].
    /// </summary>
    private string[,] img_file = new string[2,6]{{
            "img_menu/m_pedia_pic1_1",
            "img_menu/m_pedia_pic1_2",
            "img_menu/m_pedia_pic1_3",
            "img_menu/m_pedia_pic1_4",
            "img_menu/m_pedia_pic1_5",
            "img_menu/m_pedia_pic1_6"},{
            "img_menu/m_pedia_pic2_1",
            "img_menu/m_pedia_pic2_2",
            "img_menu/m_pedia_pic2_3",
            "img_menu/m_pedia_pic2_4",
            "img_menu/m_pedia_pic2_5",
            "img_menu/m_pedia_pic2_6"}};

    /// <summary>
    /// One tile per entry, 33 in all; in set_mask_onoff, tile a stands for save entry a + 1.
    /// </summary>
    private GameObject[] mask = new GameObject[33];

    int cnt;
    int nowmode = 1;
    int nextmode = -1;
    /// <summary>
    /// Zero-based page from 0 to 5; only set_page writes it, and push_next and push_prev read it.
    /// </summary>
    int now_page;
    /// <summary>
    /// Picture set, 0 or 1. It selects the img_file row, the title, the button sprite and which
    /// open-flag array the tiles read.
    /// </summary>
    int now_pic;

    void Start()
    {
        panel1.transform.localPosition = new Vector3(0, CLOSE_Y, 0);

        for (var a=0; a<33; a++) {
            // The tiles are created before any set_mask call, because those calls index every slot
            // and would otherwise meet null entries.
            mask[a] = Instantiate(pf_panel);
            // Parenting under sc_origin makes the tiles scroll with the pages; the scale is reset
            // to 1 after reparenting.
            mask[a].transform.SetParent(sc_origin.transform);
            mask[a].transform.localScale = new Vector3(1, 1, 1);
            mask[a].SetActive(false);
        }

        // The saved set is restored before anything loads, so the pictures, tiles and button all
        // agree with it.
        now_pic = data_cont.save1.nowplay.pic;
        set_picture();
        set_mask_first();
        set_mask_onoff();
        renew_btn_pic();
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
                    // Sets the buttons and page text for page 1 without a tween; sc_origin is left
                    // where it is.
                    set_page(0, false);
                    nextmode = 2;
                }
                break;

            case 2:
                // メニュー表示
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, 56, 0), "time", 0.3f, "easeType", iTween.EaseType.linear));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                    // Idle mode 0 follows at once, while the slide-in tween runs on by itself.
                    nextmode = 0;
                }
                break;

            case 3:
                // 1ページ目
                if (cnt == 1) { 
                    // Modes 3 to 8 map to page index mode minus 3, e.g. mode 6 calls set_page(3,
                    // true).
                    set_page(0, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 4:
                // 2ページ目

                if (cnt == 1)
                {
                    set_page(1, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 5:
                // 3ページ目

                if (cnt == 1)
                {
                    set_page(2, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;
            
            case 6:
                // 4ページ目

                if (cnt == 1)
                {
                    set_page(3, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 7:
                // 5ページ目

                if (cnt == 1)
                {
                    set_page(4, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;
            
            case 8:
                // 6ページ目

                if (cnt == 1)
                {
                    set_page(5, true);
                    nextmode = 0;
                    sound_cont.instance1.PlaySound(sound_cont.SE_PAGE);     //se
                }
                break;

            case 10:
                // 退避
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, CLOSE_Y, 0), "time", 0.3f, "easeType", iTween.EaseType.easeInBack));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                }

                if (cnt == 30)
                {
                    for (var a=0; a<12; a++) {
                        Destroy(mask[a]);
                    }

                    // Reached 30 frames after the slide-out begins.
                    main_cont.inst.close_menu(main_mode.play);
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
        // Unlike push_close, this is not gated on nowmode.
        nextmode = 10;
    }

    public void change_pic()
    {

        // Toggles the set: 0 becomes 1, and any other value becomes 0.
        if (now_pic == 0) {
            now_pic = 1;
        } else {
            now_pic = 0;
        }

        // The page and scroll position are kept; only the images, tiles, title and button change.
        renew_btn_pic();
        set_picture();
        set_mask_onoff();
        sound_cont.instance1.PlaySound(sound_cont.SE_DOT);     //se

    }

    private void renew_btn_pic() {

        if (now_pic == 0) {
            // The button shows the sprite named for the other set, which is the one change_pic
            // would switch to.
            btn_pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_btn_pic2");
        } else {
            btn_pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_btn_pic1");
        }

    }

    public void push_close()
    {
        if (nowmode != 0 )
        {
            // メニュー悲表示中は無効に
            return;
        }

        // Queues the same mode as close_menu, but only when idle.
        nextmode = 10;
    }

    public void push_next()
    {

        if (nowmode != 0 )
        {
            // メニュー悲表示中は無効に
            return;
        }

        // Page index n queues mode n + 4, which set_page turns into index n + 1. For example,
        // index 2 queues mode 6 and opens index 3. On the last page nothing is queued.
        switch (now_page)
        {
            case 0:
                nextmode = 4;
                break;

            case 1:
                nextmode = 5;
                break;

            case 2:
                nextmode = 6;
                break;

            case 3:
                nextmode = 7;
                break;

            case 4:
                nextmode = 8;
                break;

            case 5:
                break;
        }
    }

    public void push_prev()
    {
        if (nowmode != 0 )
        {
            // メニュー悲表示中は無効に
            return;
        }

        // Index n from 1 to 5 queues mode n + 2, opening index n - 1; index 0 falls to default and
        // nothing is queued.
        switch (now_page)
        {
            case 1:
                nextmode = 3;
                break;

            case 2:
                nextmode = 4;
                break;

            case 3:
                nextmode = 5;
                break;

            case 4:
                nextmode = 6;
                break;

            case 5:
                nextmode = 7;
                break;

            default:
                break;
        }
    }

    public void set_picture() {

        for (var a=0; a<6; a++) {
            // Loads the six images in row now_pic, which must be 0 or 1 because img_file has only
            // two rows.
            picture[a].GetComponent<Image>().sprite = Resources.Load<Sprite>(img_file[now_pic,a]);
        }

        // Frees assets that are no longer referenced, such as the previous set's sprites after a
        // swap.
        Resources.UnloadUnusedAssets();

        if (now_pic == 0) {
            title_text.text = general.string_localize("図鑑\nオリジナル","Buildings\nOrignal");
        } else {
            title_text.text = general.string_localize("図鑑\nリバーサイド","Buildings\nRiver Side");
        }

    }

    public void set_mask_first() {

        // Tiles are grouped by page: 0 to 11 cover page 1, 12 to 19 page 2, 20 to 23, 24 to 27 and
        // 28 to 31 pages 3 to 5, and 32 page 6. Each group has its own height.
        for (var a=0; a<8; a++) {
            mask[a].GetComponent<RectTransform>().sizeDelta = new Vector2(128, 128);
        }

        for (var a=8; a<12; a++) {
            mask[a].GetComponent<RectTransform>().sizeDelta = new Vector2(128, 192);
        }

        for (var a=12; a<20; a++) {
            mask[a].GetComponent<RectTransform>().sizeDelta = new Vector2(128, 284);
        }

        for (var a=20; a<32; a++) {
            mask[a].GetComponent<RectTransform>().sizeDelta = new Vector2(128, 652);
        }

        mask[32].GetComponent<RectTransform>().sizeDelta = new Vector2(560, 416);


        mask[ 0].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        // x is the page offset plus a column. Pages sit 640 apart (0, 640 and so on up to 3200) to
        // match the scroll in set_page, and the columns sit at -216, -72, 72 and 216, 144 apart.
        // For example, tile 13 on page 2 sits at 640 - 72 = 568.
        mask[ 0].transform.localPosition = new Vector3(-216, 190, -1);
        mask[ 1].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 1].transform.localPosition = new Vector3( -72, 190, -1);
        mask[ 2].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 2].transform.localPosition = new Vector3(  72, 190, -1);
        mask[ 3].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 3].transform.localPosition = new Vector3( 216, 190, -1);
        mask[ 4].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 4].transform.localPosition = new Vector3(-216, -32, -1);
        mask[ 5].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 5].transform.localPosition = new Vector3( -72, -32, -1);
        mask[ 6].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 6].transform.localPosition = new Vector3(  72, -32, -1);
        mask[ 7].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask1");
        mask[ 7].transform.localPosition = new Vector3( 216, -32, -1);

        mask[ 8].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask2");
        // A third row on page 1, below the two rows of 128-high tiles.
        mask[ 8].transform.localPosition = new Vector3(-216, -288, -1);
        mask[ 9].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask2");
        mask[ 9].transform.localPosition = new Vector3( -72, -288, -1);
        mask[10].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask2");
        mask[10].transform.localPosition = new Vector3(  72, -288, -1);
        mask[11].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask2");
        mask[11].transform.localPosition = new Vector3( 216, -288, -1);

        mask[12].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[12].transform.localPosition = new Vector3(424, 128, -1);
        mask[13].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[13].transform.localPosition = new Vector3(568, 128, -1);
        mask[14].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[14].transform.localPosition = new Vector3(712, 128, -1);
        mask[15].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[15].transform.localPosition = new Vector3(856, 128, -1);
        mask[16].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[16].transform.localPosition = new Vector3(424, -240, -1);
        mask[17].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[17].transform.localPosition = new Vector3(568, -240, -1);
        mask[18].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[18].transform.localPosition = new Vector3(712, -240, -1);
        mask[19].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask3");
        mask[19].transform.localPosition = new Vector3(856, -240, -1);

        mask[20].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[20].transform.localPosition = new Vector3(1064, -56, -1);
        mask[21].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[21].transform.localPosition = new Vector3(1208, -56, -1);
        mask[22].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[22].transform.localPosition = new Vector3(1352, -56, -1);
        mask[23].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[23].transform.localPosition = new Vector3(1496, -56, -1);

        mask[24].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[24].transform.localPosition = new Vector3(1704, -56, -1);
        mask[25].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[25].transform.localPosition = new Vector3(1848, -56, -1);
        mask[26].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[26].transform.localPosition = new Vector3(1992, -56, -1);
        mask[27].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[27].transform.localPosition = new Vector3(2136, -56, -1);

        mask[28].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[28].transform.localPosition = new Vector3(2344, -56, -1);
        mask[29].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[29].transform.localPosition = new Vector3(2488, -56, -1);
        mask[30].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[30].transform.localPosition = new Vector3(2632, -56, -1);
        mask[31].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask4");
        mask[31].transform.localPosition = new Vector3(2776, -56, -1);

        mask[32].GetComponent<Image>().sprite = Resources.Load<Sprite>("img_menu/m_pedia_mask5");
        // The single large tile sits at the page 6 offset of 3200, matching the -3200 scroll in
        // set_page.
        mask[32].transform.localPosition = new Vector3(3200, -48, -1);
    }

    public void set_mask_onoff() {

        // Each tile is shown first and hidden only when its flag is true, so a tile ends up hidden
        // exactly when its entry is open.
        for (var a=0; a<33; a++) {

            mask[a].SetActive(true);

            if (now_pic == 0) {
                // Flags are read at a + 1, so tile 0 uses entry 1 and tile 32 uses entry 33; each
                // array needs at least 34 entries.
                if (data_cont.save1.level_open_pic1[a + 1] == true) {
                    mask[a].SetActive(false);
                }
            }

            // If now_pic is neither 0 nor 1, every tile stays shown.
            if (now_pic == 1) {
                if (data_cont.save1.level_open_pic2[a + 1] == true) {
                    mask[a].SetActive(false);
                }
            }
            
        }

    }

    public void set_page(int n, bool anim) {

        now_page = n;
        // One-based text, e.g. n 3 shows "4/6".
        page_text.text = string.Format("{0}", now_page + 1) + "/6";

        // Page n scrolls sc_origin to local x = -640 * n, from 0 to -3200. Prev is hidden on page
        // 0 and next on page 5, and with anim false the position is left as it is. A value outside
        // 0 to 5 still sets now_page and the text but matches no case.
        switch (now_page)
        {
            case 0:
                btn_prev.SetActive(false);
                btn_next.SetActive(true);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
            case 1:
                btn_prev.SetActive(true);
                btn_next.SetActive(true);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-640, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
            case 2:
                btn_prev.SetActive(true);
                btn_next.SetActive(true);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-1280, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
            case 3:
                btn_prev.SetActive(true);
                btn_next.SetActive(true);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-1920, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
            case 4:
                btn_prev.SetActive(true);
                btn_next.SetActive(true);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-2560, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
            case 5:
                btn_prev.SetActive(true);
                btn_next.SetActive(false);
                if (anim == true) {
                    iTween.MoveTo(sc_origin, iTween.Hash("position", new Vector3(-3200, 0, 0), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                break;
        }

    }
}
