/*
 * Plays sound effects and background music from clips under Resources/sound, scaled by volume
 * levels read from data_cont.save1. Start must run before any play call: it publishes the
 * component as instance1, adds eight rotating effect sources, one single-voice effect source and
 * one music source, and loads every effect clip. PlaySound spreads overlapping effects across the
 * eight sources, PlaySound_one always reuses its one source, and bgm_play swaps in and loops one
 * of two music tracks.
 */
using UnityEngine;

/// <summary>
/// Pairs a Resources path with a per-effect gain that multiplies the user's effect volume level.
/// </summary>
public struct se_data{
    public string file;
    public float vol;
    public se_data( string file, float vol){
        this.file = file;
        this.vol = vol;
    }
}

public class sound_cont : MonoBehaviour {
    public const int SE_BTN1= 0;
    public const int SE_BTN2= 1;
    public const int SE_BTN3= 2;
    public const int SE_BLOCK= 3;
    public const int SE_BONUS=4;
    public const int SE_CURSOR=5;
    public const int SE_PAGE=6;
    public const int SE_DOWN=7;
    public const int SE_LEVEL1=8;
    public const int SE_LEVEL2=9;
    public const int SE_LEVEL3=10;
    public const int SE_CLAP=11;
    public const int SE_HYOUKA=12;
    public const int SE_FAN1=13;
    public const int SE_DOT=14;
    public const int SE_BOMB=15;
    public const int SE_OPEN=16;
    public const int SE_FAN2=17;
    public const int SE_FAN3=18;
    public const int SE_OVER=19;
    public const int SE_FAN4=20;
    public const int SE_PLANE=21;
    public const int SE_RUSSIA=22;

    /// <summary>
    /// Must match the 23 entries of se_table, since Start loads that many clips by index.
    /// </summary>
    private const int SEMAX = 23;
    /// <summary>
    /// Number of effect sources PlaySound cycles through; a ninth overlapping sound takes over the
    /// first source again.
    /// </summary>
    private const int CHMAX = 8;

    public static sound_cont instance1;
    private AudioClip clip_bgm;
    private AudioSource audios_one;
    private AudioSource audios_bgm;
    
    /// <summary>
    /// Indexed by the SE_ constants, so the entry order must stay in step with them; the page sound
    /// plays at half gain.
    /// </summary>
    public static se_data[] se_table = {
        new se_data( "sound/se01btn",1),
        new se_data( "sound/se02btn",1),
        new se_data( "sound/se03btn",1),
        new se_data( "sound/se04btn",1),
        new se_data( "sound/se05alm",1),
        new se_data( "sound/se06cursor",1),
        new se_data( "sound/se07page",0.5f),
        new se_data( "sound/se08down",1),
        new se_data( "sound/se09levelup",1),
        new se_data( "sound/se10levelup",1),
        new se_data( "sound/se11levelup",1),
        new se_data( "sound/se12clap",1),
        new se_data( "sound/se13hyouka",1),
        new se_data( "sound/se14fanfale",1),
        new se_data( "sound/se15dot",1),
        new se_data( "sound/se16bomb",1),
        new se_data( "sound/se17open",1),
        new se_data( "sound/se18fanfale",1),
        new se_data( "sound/se19fanfale",1),
        new se_data( "sound/se20over",1),
        new se_data( "sound/se21fanfale",1),
        new se_data( "sound/se22plane",1),
        new se_data( "sound/se23russia",1),
    };

    /// <summary>
    /// Indexed by the saved volume_se or volume_bgm level, which must be 0 to 4; level 0 mutes.
    /// Example: volume_se 2 with SE_PAGE gives 0.4 × 0.5 = 0.2.
    /// </summary>
    private float[] volume = {0,0.1f,0.4f,1.0f,1.0f};
    private AudioClip[] clip_se = new AudioClip[SEMAX];

    private AudioSource[] audios_se = new AudioSource[CHMAX];
    /// <summary>
    /// Next source PlaySound will use; wraps from 7 back to 0.
    /// </summary>
    private int channel_num;

    private void Start () {
        instance1 = this;
        for( int i = 0; i < CHMAX; i++){
            audios_se[i] = gameObject.AddComponent<AudioSource>();
        }
        audios_one = gameObject.AddComponent<AudioSource>();
        
        audios_bgm = gameObject.AddComponent<AudioSource>();
       
	    // Resources.Load yields null for a missing path, so a bad entry leaves a null clip here
	    // rather than failing.
	    for( int i = 0;i < SEMAX;i++){
            clip_se[i] = Resources.Load( se_table[i].file,  typeof(AudioClip)) as AudioClip;
        }
    }
    /// <summary>
    /// Takes the next source in rotation, so up to eight effects can sound at once before the least
    /// recently started one is cut off.
    /// </summary>
    public void PlaySound(int n){
      audios_se[channel_num].volume = volume[data_cont.save1.volume_se]*se_table[n].vol;
      audios_se[channel_num].clip = clip_se[n];
      audios_se[channel_num].loop = false;
      audios_se[channel_num].pitch = 1;
      audios_se[channel_num].Play();
      channel_num++;
      if(channel_num >=CHMAX){
        channel_num = 0;
      }
    }
    /// <summary>
    /// Always uses the one dedicated source, so a new call replaces whatever that source was
    /// playing instead of overlapping it.
    /// </summary>
    public void PlaySound_one(int n){
      audios_one.volume = volume[data_cont.save1.volume_se]*se_table[n].vol;
      audios_one.clip = clip_se[n];
      audios_one.loop = false;
      audios_one.pitch = 1;
      audios_one.Play();
    }
    /// <summary>
    /// Same rotation as PlaySound(int) but with a caller-given pitch; the other overload resets
    /// pitch to 1 on each use, so a changed pitch does not carry into later sounds.
    /// </summary>
    public void PlaySound(int n,float pitch){
      audios_se[channel_num].volume = volume[data_cont.save1.volume_se]*se_table[n].vol;
      audios_se[channel_num].clip = clip_se[n];
      audios_se[channel_num].loop = false;
      audios_se[channel_num].pitch = pitch;
      audios_se[channel_num].Play();
      channel_num++;
      if(channel_num >=CHMAX){
        channel_num = 0;
      }
    }
    /// <summary>
    /// Starts or stops the music clip already assigned, without reloading it; bgm_play must have
    /// assigned one first.
    /// </summary>
    public void bgm_onoff(bool onoff){
        if(onoff){
            audios_bgm.Play();
        }
        else{
            audios_bgm.Stop();
        }
    }
    /// <summary>
    /// Applies the saved music level to the music source; effects instead read their level on each
    /// play.
    /// </summary>
    public void volume_change(){
        audios_bgm.volume = volume[data_cont.save1.volume_bgm];
    }
    /// <summary>
    /// Stops the current track before replacing the clip, loads bgm01 when bgm_number is 0 and
    /// bgm02 for any other value, loops it, then applies the saved music volume.
    /// </summary>
    public void bgm_play(){
          audios_bgm.Stop();
          if(data_cont.save1.bgm_number == 0){
            clip_bgm = Resources.Load("sound/bgm01", typeof(AudioClip)) as AudioClip;
          }
          else{
            clip_bgm = Resources.Load("sound/bgm02", typeof(AudioClip)) as AudioClip;
          }
          audios_bgm.clip = clip_bgm;
          audios_bgm.loop = true;
          audios_bgm.Play();
          volume_change();
          // Releases assets nothing references any more, such as a music clip just replaced in
          // clip_bgm and on the source.
          Resources.UnloadUnusedAssets();
    }
}
