/*
 * Picks one of four clock sprites from the hour of the given time, showing the same image for an
 * hour and the hour twelve later; a step below 1 clears the sprite.
 */
using UnityEngine;

public class ClockFSM : MonoBehaviour {
	// 상자 아이콘 배열 //
	public Sprite[] arSprClock;
	public SpriteRenderer sprendClock;

	// 상태 변경 함수 //
	// 시간에 따른 상자 이미지 //
	public void SetTimeImage(System.DateTime curtime, int step){
		if(step < 1){
			sprendClock.sprite = null;
			return;
		}
		
		// Each sprite covers a three-hour block, so 14:00 shows arSprClock[0] and 16:00 shows
		// arSprClock[1]; the array needs at least four entries.
		if(     (curtime.Hour >=  0 && curtime.Hour <  3) || 
		   (curtime.Hour >= 12 && curtime.Hour < 15) ){
			sprendClock.sprite = arSprClock[0];
		}else if((curtime.Hour >=  3 && curtime.Hour <  6) || 
		         (curtime.Hour >= 15 && curtime.Hour < 18) ){
			sprendClock.sprite = arSprClock[1];
		}else if((curtime.Hour >=  6 && curtime.Hour <  9) || 
		         (curtime.Hour >= 18 && curtime.Hour < 21) ){
			sprendClock.sprite = arSprClock[2];
		}else if((curtime.Hour >=  9 && curtime.Hour < 12) || 
		         (curtime.Hour >= 21 && curtime.Hour < 24) ){
			sprendClock.sprite = arSprClock[3];
		}
	}
}
