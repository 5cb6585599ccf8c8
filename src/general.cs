using UnityEngine;

/// <summary>
/// 共通処理：言語の切り替え、スプライトの読み込み、盤面の座標。
/// </summary>
public static class general {

	/// <summary>
	/// Height offset of a building by level-1: row 0 full size, row 1 half size.
	/// </summary>
	public	static	float[,]	buid_dy=new float[2,33];

	static general(){
		for(int i=0;i<33;i++){
			buid_dy[0,i]=8+i*2;
			buid_dy[1,i]=buid_dy[0,i]/2;
			}
		}

	public	static	string	string_localize(string jp,string en){
		if(Application.systemLanguage==SystemLanguage.Japanese){
			return jp;
			}
		return en;
		}

	//メニューのシート file のn番目
	public	static	Sprite	sprite_from_file(string file,int n){
		return Resources.Load<Sprite>("img_menu/"+file+"_"+n);
		}

	//ブロック：色*16＋つながりパターン（80以降は点滅用）
	public	static	Sprite	sprite_block(int n){
		return Resources.Load<Sprite>("img_play_common/block_"+n);
		}

	//今の絵柄の建物。レベル1はパターン pat（0〜14）
	public	static	Sprite	sprite_buidings(int level,int pat){
		string	dir=(data_cont.save1.nowplay.pic==0)?"img_pic1/":"img_pic2/";
		if(level==1){
			return Resources.Load<Sprite>(dir+"build1_"+pat);
			}
		return Resources.Load<Sprite>(dir+"build"+level);
		}

	/// <summary>
	/// Local position of cell (mx, my) on the field: 128 a cell, x rightward, y downward, the top-left
	/// cell's centre at 0.
	/// </summary>
	public	static	Vector3	map_vector(int mx,int my,float z){
		return new Vector3(mx*128f,-my*128f,z);
		}

	public	static	bool	enable_character_flying(int j){
		return data_cont.save1.flg_admovie[j]>=data_cont.ADMOVIE_TIME[j];
		}
	}
