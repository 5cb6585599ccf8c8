using UnityEngine;

/// <summary>
/// セーブデータと各種テーブル。Start reads the save file, so each start of the game reads the save
/// folder afresh; the scripts reach the data through the static members.
/// </summary>
public class data_cont : MonoBehaviour {

	private	const	string	SAVE_FILE="save1.json";

	/// <summary>
	/// Mayor marks at the start of each game.
	/// </summary>
	private	const	int	MAYOR_POW_START=3;

	public	static	save_data	save1;

	/// <summary>
	/// The row of the city just entered in the ranking; 30 means no new entry.
	/// </summary>
	public	static	int	nowrank=30;

	public	static	int	current_admovie;

	//動画を見る回数（キャラクターごと）
	public	static	int[]	ADMOVIE_TIME={2,3,3,5,5,5,10,10};

	/// <summary>
	/// Population at the start of each level: doubling up to level 10, then one white block's worth
	/// (level_limit[10]) more at each level, since past 10 only white blocks merge.
	/// </summary>
	public	static	int[]	level_limit=new int[41];

	/// <summary>
	/// Score weight of each level, the square of the level.
	/// </summary>
	public	static	int[]	population_mul=new int[34];

	/// <summary>
	/// Level of each new block: the row is turn/50, the column the new-block count % 16. Row 0 gives
	/// only level 1, and the highest rows up to level 4.
	/// </summary>
	public	static	int[,]	new_block_level_table=new int[16,16];

	//着地したブロックのバウンド（down_mode 3〜16で読む）
	public	static	float[]	bound_tbl={0,0,0,20,32,36,32,20,0,10,14,10,0,4,6,4,0};

	//評価（メダル）ごとの人口
	private	static	int[]	medal_population={0,1000,5000,20000,50000,100000,300000,1000000,3000000,10000000};

	static data_cont(){
		for(int i=1;i<=10;i++){
			level_limit[i]=1<<(i-1);
			}
		for(int i=11;i<41;i++){
			level_limit[i]=level_limit[10]*(i-9);
			}
		for(int i=0;i<34;i++){
			population_mul[i]=i*i;
			}
		for(int r=0;r<16;r++){
			for(int c=0;c<16;c++){
				new_block_level_table[r,c]=1+((c*7+r*3)%16)*(1+r/4)/16;
				}
			}
		}

	void Start () {
		string path=save_path();
		if(System.IO.File.Exists(path)){
			save1=JsonUtility.FromJson<save_data>(System.IO.File.ReadAllText(path));
			}
		else{
			save1=new save_data();
			save1.rank=new rankdata[30];
			for(int i=0;i<30;i++){
				save1.rank[i].block=new blockdata[25];
				}
			save1.level_open_pic1=new bool[34];
			save1.level_open_pic2=new bool[34];
			save1.flg_challenge=new int[12];
			save1.flg_admovie=new int[8];
			save1.volume_se=3;
			save1.volume_bgm=3;
			init_play_data();
			}
		nowrank=30;
		}

	static string save_path(){
		return System.IO.Path.Combine(Application.persistentDataPath,SAVE_FILE);
		}

	public	static	void	Save(){
		System.IO.File.WriteAllText(save_path(),JsonUtility.ToJson(save1));
		Debug.Log("saved");
		}

	public	static	void	init_play_data(){
		save1.nowplay=new playdata();
		save1.nowplay.block=new blockdata[25];
		save1.nowplay.block_color_total=new int[4];
		save1.nowplay.mayor_pow=MAYOR_POW_START;
		}

	/// <summary>
	/// Enters the finished city into the ranking by population, highest first; the 31st drops out.
	/// </summary>
	public	static	void	sort_ranking_data(){
		rankdata	r=new rankdata();
		r.population=save1.nowplay.total_population;
		r.turn=save1.nowplay.turn;
		r.medal=get_medal();
		r.pic=save1.nowplay.pic;
		r.block=(blockdata[])save1.nowplay.block.Clone();

		nowrank=30;
		for(int i=0;i<30;i++){
			// turn 0 is an empty row
			if(save1.rank[i].turn==0||save1.rank[i].population<r.population){
				nowrank=i;
				break;
				}
			}
		if(nowrank==30){
			return;
			}
		for(int i=29;i>nowrank;i--){
			save1.rank[i]=save1.rank[i-1];
			}
		save1.rank[nowrank]=r;
		}

	public	static	void	reset_rank_new(){
		nowrank=30;
		}

	public	static	int	get_medal(){
		int	m=0;
		for(int i=0;i<medal_population.Length;i++){
			if(save1.nowplay.total_population>=medal_population[i]){
				m=i;
				}
			}
		return m;
		}

	/// <summary>
	/// Marks the level built in the current picture set; true only the first time.
	/// </summary>
	public	static	bool	pedia_open_level(int level){
		bool[]	open=(save1.nowplay.pic==0)?save1.level_open_pic1:save1.level_open_pic2;
		if(open[level]){
			return false;
			}
		open[level]=true;
		return true;
		}

	public	static	void	add_admovie_count(){
		if(save1.flg_admovie[current_admovie]<ADMOVIE_TIME[current_admovie]){
			save1.flg_admovie[current_admovie]++;
			}
		}
	}
