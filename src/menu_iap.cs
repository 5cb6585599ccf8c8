/*
 * Shows an in-app purchase panel that slides in and out through the same frame-counted mode
 * machine as the other menus: it waits 8 frames, slides in, idles in mode 0, then slides out and
 * closes after 30 frames. disp_init sets the texts and the purchase button from the save data.
 * push_payment hands the purchase to iap_cont, and mayor_mark_payment applies the reward and
 * redraws the panel. The static inst lets other code reach the live panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_iap : MonoBehaviour
{
    private const float CLOSE_Y = 1080f;

    /// <summary>
    /// Assigned in Start, so it points at the most recently started instance.
    /// </summary>
    public static menu_iap inst;

    [SerializeField] private GameObject panel1;
    [SerializeField] private Text text1;
    [SerializeField] private Text text2;
    [SerializeField] private Text text3;
    [SerializeField] private Button btn_iap;


    int cnt;
    int nowmode = 1;
    int nextmode = -1;

    void Start()
    {
        inst = this;
        panel1.transform.localPosition = new Vector3(0, CLOSE_Y, 0);
        // mayor_mark_payment calls this again, so the panel shows the new purchase state without
        // being reopened.
        disp_init();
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
                }
                break;

            case 2:
                // メニュー表示
                if (cnt == 1)
                {
                    iTween.MoveTo(panel1, iTween.Hash("position", new Vector3(0, 56, 0), "time", 0.3f, "easeType", iTween.EaseType.linear));
                    sound_cont.instance1.PlaySound(sound_cont.SE_OPEN);     //se
                    // Idle mode 0 has no branch of its own; the panel stays up until close_menu
                    // queues mode 3.
                    nextmode = 0;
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
        nextmode = 3;
    }

    public void push_payment()
    {
        // Forwards straight to iap_cont without checking nowmode; in the blocked states,
        // disp_init's disabling of the Button is what stops the click.
        iap_cont.inst.BuyConsumable();
    }

    public void mayor_mark_payment()
    {
        // Applies the reward in order. The flags and the +5 to mayor_pow come first, so that
        // disp_init and play_cont redraw from the updated save. data_cont.Save then writes all of
        // it together.
        sound_cont.instance1.PlaySound(sound_cont.SE_BONUS);     //se
        data_cont.save1.flg_payment = true;
        data_cont.save1.flg_remove_ads = true;
        data_cont.save1.nowplay.mayor_pow += 5;
        disp_init();
        play_cont.inst.disp_ui();
        data_cont.Save();
    }

    public void disp_init()
    {
        if (data_cont.save1.flg_payment == true)
        {
            text1.text = general.string_localize("市長マークはすでに購入済です。","Product is already purchased.");
            text2.text = general.string_localize("市長マークを購入すると、以後広告が解除されます。","No ads after you purchased.");
            text3.text = general.string_localize("購入済み","Purchased");
            // Disabling the Button component stops clicks, and the 0.5 alpha dims it; the enabled
            // branch restores full alpha.
            btn_iap.enabled = false;
            btn_iap.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            // Where 5 more would pass 99 the purchase is blocked, though the text still reads as
            // purchasable.
            if (data_cont.save1.nowplay.mayor_pow + 5 > 99) {
                // Example: mayor_pow 95 gives 100 and lands here, while 94 gives 99 and takes the
                // enabled branch.
                text1.text = general.string_localize("1プレイ中に1度だけ\n市長マークを購入できます。","You can purchase mayor.\n(only once during one play)");
                text2.text = general.string_localize("購入後は広告が出なくなる特典付き！","No ads after you purchased.");
                text3.text = general.string_localize("購入する","Purchase");
                btn_iap.enabled = false;
                btn_iap.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            } else {
                text1.text = general.string_localize("1プレイ中に1度だけ\n市長マークを購入できます。","You can purchase mayor.\n(only once during one play)");
                text2.text = general.string_localize("購入後は広告が出なくなる特典付き！","No ads after you purchased.");
                text3.text = general.string_localize("購入する","Purchase");
                btn_iap.enabled = true;
                btn_iap.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
    }
}
