/*
 * Persists game settings and consumable counts in Unity PlayerPrefs behind a static instance p,
 * which Awake assigns so other scripts can reach it. Toggles are stored as 1 or 0 and read back as
 * on when never saved; counters default to 2, except the tutorial count, which defaults to 0. The
 * add methods read the current count, add the amount and store the sum.
 */
using UnityEngine;

public class Prefences : MonoBehaviour {

	/// <summary>
	/// Null until an instance's Awake runs; with several instances, the last one to wake wins.
	/// </summary>
	public static Prefences p = null;

	void Awake () {
		p = this;
	}

	bool _isSoundActive;
	public void setSound(bool val){
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>SOUND_SET_TO_"+val);
		PlayerPrefs.SetInt("isSoundActive", val ? 1 : 0);
	}

	public bool IsSoundActive(){
		// Only a stored 1 reads as true; any other stored number reads as false.
		return PlayerPrefs.GetInt("isSoundActive", 1) == 1 ? true : false;
	}

	bool _isSwipeActive;
	public void setSwipe(bool val){
		PlayerPrefs.SetInt("isSwipeActive", val ? 1 : 0);
	}

	public bool IsSwipeActive(){
		return PlayerPrefs.GetInt("isSwipeActive", 1) == 1 ? true : false;
	}

	public void setMovementAssist(bool val){
		PlayerPrefs.SetInt("isMovementAssistActive", val ? 1 : 0);
	}

	public bool IsMovementAssistActive(){
		return PlayerPrefs.GetInt("isMovementAssistActive", 1) == 1 ? true : false;
	}

	public void setVibration(bool val){
		PlayerPrefs.SetInt("isVibrationActive", val ? 1 : 0);
	}

	public bool IsVibrationActive(){
		return PlayerPrefs.GetInt("isVibrationActive", 1) == 1 ? true : false;
	}

	public void setTutorialActive(bool val){
		PlayerPrefs.SetInt("isTutorialActive", val ? 1 : 0);
	}

	public bool IsTutorialActive(){
		return PlayerPrefs.GetInt("isTutorialActive", 1) == 1 ? true : false;
	}

	public void setTutorialCount(int count){
		PlayerPrefs.SetInt("TutorialCount", count);
	}

	public int getTutorialCount(){
		return PlayerPrefs.GetInt("TutorialCount", 0);
	}


	public void setPowerHit(int val){
		PlayerPrefs.SetInt("powerHits", val);
	}

	/// <summary>
	/// Private, so addPowerBalls is the only way other code changes the powerBalls count.
	/// </summary>
	void setPowerBall(int val){
		PlayerPrefs.SetInt("powerBalls", val);
	}
	
	public int getPowerHit(){
		return PlayerPrefs.GetInt("powerHits", 2);
	}
	
	public int getPowerBall(){
		return PlayerPrefs.GetInt("powerBalls", 2);
	}

	public void addPowerHits(int val)
	{
		// No bounds are applied: with nothing saved, addPowerHits(3) stores 2 + 3 = 5, and
		// addPowerHits(-5) stores -3.
		setPowerHit(getPowerHit() + val);
	}

	public void addPowerBalls(int val)
	{
		setPowerBall(getPowerBall() + val);
	}

	public void setHelicopterShot(int val){
		PlayerPrefs.SetInt("HelicopterShot", val);
	}
	
	public void setScoopShot(int val){
		PlayerPrefs.SetInt("ScoopShot", val);
	}
	
	public void setUpperCut(int val){
		PlayerPrefs.SetInt("UpperCut", val);
	}
	
	public int getHelicopterShot(){
		return PlayerPrefs.GetInt("HelicopterShot", 2);
	}
	
	public int getScoopShot(){
		return PlayerPrefs.GetInt("ScoopShot", 2);
	}
	
	public int getUpperCut(){
		return PlayerPrefs.GetInt("UpperCut", 2);
	}
	
	/// <summary>
	/// Same read-add-store pattern for the three shot types, each starting from 2 when nothing is
	/// saved.
	/// </summary>
	public void addHelicopterShots(int val)
	{
		setHelicopterShot(getHelicopterShot() + val);
	}
	
	public void addScoopShots(int val)
	{
		setScoopShot(getScoopShot() + val);
	}
	
	public void addUpperCuts(int val)
	{
		setUpperCut(getUpperCut() + val);
	}
}
