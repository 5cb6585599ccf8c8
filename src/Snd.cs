/// <summary>
/// Names of sound_cont's effect numbers, for the menus.
/// </summary>
public static class Snd {
	public	const	int	tab2=sound_cont.SE_OPEN;	//パネルのスライド
	public	const	int	ok=sound_cont.SE_BTN2;		//決定
	public	const	int	open=sound_cont.SE_OPEN;	//ランキングの街を開く
	public	const	int	shogeki=sound_cont.SE_DOT;	//小さい建物の切り替え
	}
