/*
 * Declares the plain data records the game passes around: per-block board state, transient
 * per-block motion, effect instances and touch input, plus the play, ranking and save records
 * built from them and the mode, dialog and flag enums. The Serializable structs nest into one
 * another: blockdata sits inside playdata and rankdata, and both of those sit inside save_data,
 * which holds the current game and the ranking list. These are structs holding arrays, so copying
 * one copies only the array references, and both copies share the same block array.
 */
using UnityEngine;

[System.Serializable]
public struct blockdata{
    public bool			exist;
    public int			color;
    public int			population;
    public int			population_sub;	//表示用一時バッファ
    public int			level;		//表示用一時レベルアップ先
    public int			lv1_pat;	//レベル１の時の見栄えパターン
};

public struct blockdata_ex{
    public bool 		check1;
    public int			fpat;
    public int			down_mode;
    public float		speedy;
    public float		down_y;
};

public struct effect{
  public efftype		type;
  public int			cnt;
  public float			time;
  public Vector3		vec1;
  public float			prm1;
  public float			prm2;
  public GameObject		obj;
};

/// <summary>
/// yes_too shares the value 0 with no, so a switch over this enum can hold a case for only one of
/// the two names.
/// </summary>
public enum flg_dialog{
    unknown=-1,
    no=0,
    yes_too=no,	//いいえ（2つ目の答え：絵柄2）
    yes=1
}

[System.Serializable]
public struct playdata{
    public int			frame;
    public int			mayor_pow;
    public int			turn;
    public int			total_population;
    public int[]		block_color_total;
    public blockdata[]		block;
    public int			pic;
    public int			now_color;
    public int			current_mx;
    public int			current_my;
    public int			before_level;
    public int			after_level;
    public int			cnt_new_block;
    public int			message;
}

/// <summary>
/// Values run from 0 to 11, so PMODE_MAX is one past the last real mode.
/// </summary>
public enum pmode{
    PMODE_NONE=0,
    PMODE_START_FIRST,
    PMODE_START_SAVEDATA,
    PMODE_PLAY,
    PMODE_COLLECT,
    PMODE_LEVELUP,
    PMODE_LEVEL_BONUS,
    PMODE_DOWN,
    PMODE_DELETE,
    PMODE_TURNNEXT,
    PMODE_JUDGE_RESUME,
    PMODE_MAX,
};

[System.Serializable]
public struct rankdata{
    public int			population;
    public int			turn;
    public int			medal;
    public int			pic;
    public blockdata[]		block;
};

[System.Serializable]
public struct save_data{
    public playdata		nowplay;
    public rankdata[]		rank;
    public bool[]		level_open_pic1;
    public bool[]		level_open_pic2;
    public int[]		flg_challenge;
    public int[]		flg_admovie;
    public int			volume_se;
    public int			volume_bgm;
    public int			bgm_number;
    public bool			flg_remove_ads;
    public bool			flg_payment;
    public int			flg_howto_first;	//ヘルプを一度クリアしたか
    public int			setting_mistouch;	//誤タップ防止機能のオンオフ
    public int			flg_small;
};

public struct touch_data{
    public bool 		trg_on;
    public Vector3		pos_on;
    public int			mx;
    public int			my;
}

public enum main_mode{
    init=0,
    title,
    play,
    mainmenu,
    howto,
    sound,
    credit,
    iap,
    character,
    pedia,
    rank,
    rank_after_gameover,
    dialog_restart,
    dialog_delete,
    dialog_level10,
    dialog_purchase,
    gameover,
    select
};

/// <summary>
/// Bit flags meant to be combined with |; for example EXIST_UP with EXIST_LEFT gives 1 | 8 = 9.
/// </summary>
internal enum form_flg{
    EXIST_UP	=	1<<0,
    EXIST_RIGHT	=	1<<1,
    EXIST_DOWN	=	1<<2,
    EXIST_LEFT	=	1<<3
};
