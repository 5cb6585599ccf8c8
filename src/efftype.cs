/*
 * Lists the kinds of visual effect that an effect record's type field selects; none is 0 and the
 * rest count upward from 1.
 */
using UnityEngine;

public enum efftype{
    none = 0,
    block_move,
    block_flash,	//点滅：ゲーマー判断をしやすくする
    mark_level,		//レベルアップのときにレベルアップマークを点滅させる
    number,		//人口数を表示する
    star,		//レベルアップ時に星を回転させた効果のエフェクト
    particle1,
    particle2,
    particle3,
    bom1,
    bom2,
    cursor,
    bonus,
    medal1,
    medal2,
    cloud,
    heri,
    jet,
    airship,
    rainbow,
    bird1,
    bird2,
    bird3,
    bird4,
    fubuki,
    new1,
};
