using UnityEngine;

/// <summary>
/// 演出の管理。Each effect is a GameObject with a SpriteRenderer on the block field; anim_routine
/// moves it on one step every logic frame and ends it when its time is up. An effect with time 0
/// (the cursor, the block flash) lasts until it is deleted.
/// </summary>
public class anim_cont : MonoBehaviour {

	private	const	int	EFFMAX=128;

	[SerializeField]
	private GameObject	block_field;

	public	static	anim_cont	inst1;

	private	effect[]	eff=new effect[EFFMAX];

	void Start () {
		inst1=this;
		}

	public	void	anim_routine(){
		for(int i=0;i<EFFMAX;i++){
			if(eff[i].type==efftype.none){
				continue;
				}
			eff[i].cnt++;
			Transform	tr=eff[i].obj.transform;
			SpriteRenderer	sr=eff[i].obj.GetComponent<SpriteRenderer>();
			switch(eff[i].type){
			case	efftype.block_flash:
			case	efftype.cursor:
			case	efftype.mark_level:
			case	efftype.new1:
				//点滅
				sr.color=new Color(1,1,1,((eff[i].cnt/4)%2==0)?1f:0.3f);
				break;
			case	efftype.star:
				//回転
				tr.localRotation=Quaternion.Euler(0,0,eff[i].cnt*12);
				break;
			case	efftype.particle1:
			case	efftype.particle2:
			case	efftype.particle3:
			case	efftype.bom1:
			case	efftype.bom2:
			case	efftype.medal1:
			case	efftype.medal2:
				//移動しながら消えていく
				tr.localPosition+=eff[i].vec1;
				sr.color=new Color(1,1,1,1f-eff[i].cnt/eff[i].time);
				break;
			default:
				tr.localPosition+=eff[i].vec1;
				break;
				}
			if(eff[i].time>0&&eff[i].cnt>=eff[i].time){
				effect_end(i);
				}
			}
		}

	public	int	effect_set(efftype type,int prm){
		Vector3	pos;
		switch(type){
		case	efftype.bonus:
		case	efftype.medal1:
		case	efftype.medal2:
			pos=new Vector3(256,-256,-30);
			break;
		case	efftype.fubuki:
			pos=new Vector3(Random.Range(-64,577),200,-40);
			break;
		default:
			//雲・飛ぶものは左の外から
			pos=new Vector3(-200,-Random.Range(0,513),-30);
			break;
			}
		return effect_set(type,pos,prm);
		}

	public	int	effect_set(efftype type,Vector3 pos,int prm){
		int	i=System.Array.FindIndex(eff,e=>e.type==efftype.none);
		if(i<0){
			return -1;
			}
		eff[i]=new effect();
		eff[i].type=type;
		eff[i].prm1=prm;
		eff[i].obj=new GameObject("eff_"+type,typeof(SpriteRenderer));
		eff[i].obj.transform.SetParent(block_field.transform);
		eff[i].obj.transform.localPosition=pos;
		if(type==efftype.block_flash||type==efftype.block_move){
			eff[i].obj.GetComponent<SpriteRenderer>().sprite=general.sprite_block(prm);
			}
		else{
			eff[i].obj.GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("img_effect/"+type+"_"+prm);
			}

		switch(type){
		case	efftype.block_flash:
		case	efftype.cursor:
			eff[i].time=0;
			break;
		case	efftype.block_move:
			eff[i].time=6;
			break;
		case	efftype.star:
		case	efftype.bom1:
		case	efftype.bom2:
			eff[i].time=15;
			break;
		case	efftype.cloud:
			eff[i].vec1=new Vector3(2,0,0);
			eff[i].time=450;
			break;
		case	efftype.bonus:
			eff[i].vec1=new Vector3(0,2,0);
			eff[i].time=60;
			break;
		case	efftype.medal1:
		case	efftype.medal2:
			eff[i].time=75;
			break;
		case	efftype.fubuki:
			eff[i].vec1=new Vector3(Random.Range(-2,3),-8,0);
			eff[i].time=90;
			break;
		case	efftype.heri:
		case	efftype.airship:
		case	efftype.rainbow:
		case	efftype.bird1:
		case	efftype.bird2:
		case	efftype.bird3:
		case	efftype.bird4:
			eff[i].vec1=new Vector3(6,0,0);
			eff[i].time=150;
			break;
		case	efftype.jet:
			eff[i].vec1=new Vector3(16,0,0);
			eff[i].time=60;
			break;
		default:
			eff[i].time=30;
			break;
			}
		return i;
		}

	void	effect_end(int i){
		Destroy(eff[i].obj);
		eff[i]=new effect();
		}

	public	int	count_effect_type(efftype type){
		int	n=0;
		for(int i=0;i<EFFMAX;i++){
			if(eff[i].type==type){
				n++;
				}
			}
		return n;
		}

	public	void	delete_effect_type(efftype type){
		for(int i=0;i<EFFMAX;i++){
			if(eff[i].type==type){
				effect_end(i);
				}
			}
		}

	public	void	delete_effect_all(){
		for(int i=0;i<EFFMAX;i++){
			if(eff[i].type!=efftype.none){
				effect_end(i);
				}
			}
		}

	public	void	cursor_effect(int mx,int my){
		effect_set(efftype.cursor,general.map_vector(mx,my,-20),0);
		}

	public	void	star_effect(int mx,int my){
		effect_set(efftype.star,general.map_vector(mx,my,-20),0);
		}

	public	void	level_effect(int level,int mx,int my){
		effect_set(efftype.mark_level,general.map_vector(mx,my,-20),level);
		}

	public	void	particle_effect2(int mx,int my){
		particle_set(efftype.particle2,mx,my);
		}

	public	void	particle_effect3(int mx,int my){
		particle_set(efftype.particle3,mx,my);
		}

	//8方向に飛び散る
	void	particle_set(efftype type,int mx,int my){
		for(int k=0;k<8;k++){
			int	i=effect_set(type,general.map_vector(mx,my,-20),0);
			if(i<0){
				return;
				}
			float	rad=k*Mathf.PI/4;
			eff[i].vec1=new Vector3(Mathf.Cos(rad)*4,Mathf.Sin(rad)*4,0);
			}
		}

	public	void	bom_effect(int mx,int my){
		effect_set(efftype.bom1,general.map_vector(mx,my,-20),0);
		}

	/// <summary>
	/// The block's sprite travels from cell (i, j) into cell (mx, my) over its 6 frames.
	/// </summary>
	public	void	move_block_effect(int i,int j,int mx,int my,int sprite){
		int	n=effect_set(efftype.block_move,general.map_vector(i,j,-10),sprite);
		if(n<0){
			return;
			}
		eff[n].vec1=(general.map_vector(mx,my,-10)-general.map_vector(i,j,-10))*(1f/eff[n].time);
		}

	//メダル（レベル）と市長マークの数（grade）
	public	void	medal_effect(int level,int grade){
		effect_set(efftype.medal1,level);
		if(grade>0){
			effect_set(efftype.medal2,grade);
			}
		}

	public	void	bird_effect(int n){
		effect_set(efftype.bird1+n,0);
		}

	public	void	fubuki_effect(){
		effect_set(efftype.fubuki,0);
		}

	//建物のレベルアップ：縦に伸びて戻る
	public	static	void	levelup(GameObject build){
		Vector3	s=build.transform.localScale;
		build.transform.localScale=new Vector3(s.x,s.y*1.3f,s.z);
		iTween.ScaleTo(build,iTween.Hash("scale",s,"time",0.3f,"easeType",iTween.EaseType.easeOutElastic));
		}
	}
