/*
 * Counts a minutes-and-seconds timer down each frame once the level manager reports ready. It
 * writes the time to one Text and a fast-cycling fraction to a second Text.
 */
using UnityEngine;
using UnityEngine.UI;  

public class TimerShow : MonoBehaviour {
	public float  seconds,minutes;
	float miliseconds;
    public Text _text;
    public Text _text2;
    void Start () {
	
	}
	void Update () {
        TimeDown();
	}
	public void TimeDown()
	{
		if(LevelManagerCrime.StaticInstance.isReadytoGo){
		// When the seconds run out, a minute is borrowed, so 2:00 becomes 1:59. At 0:00 both
		// values stay clamped at zero.
		if(seconds<=0){
			if(minutes>0){
				seconds =59;
				minutes--;
			}
			else{
				seconds=0;
				minutes=0;
			}
			_text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
			_text2.text = string.Format(":{0:00}", Mathf.Abs(miliseconds));
		}
		else
		{
			
			seconds-=Time.deltaTime;
			string minValue;
			if(minutes < 10)
			{
				minValue = "0"+minutes.ToString();
			}
			else
			{
				minValue = minutes.ToString();
			}
			string secondValue;
			string mili;
			if(seconds<10)
			{
				secondValue= "0"+Mathf.FloorToInt(seconds).ToString();
			}
			else
			{
				secondValue= Mathf.FloorToInt(seconds).ToString();
			}
			if(miliseconds < 10)
			{
				mili = "0"+Mathf.FloorToInt(miliseconds).ToString();
			}
			else
			{
				mili = Mathf.FloorToInt(miliseconds).ToString();
			}
			_text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
			_text2.text = string.Format(":{0:00}", Mathf.Abs(miliseconds));
		}
		// miliseconds runs down from 60 at 500 per second, so it wraps about every 0.12 s. It only
		// gives a moving fraction, not real milliseconds.
		if(miliseconds <= 0)
		{
			miliseconds = 60;
		}
		else
		{	
		}
        miliseconds -= Time.deltaTime*500;
        _text2.text = string.Format(":{0:00}", Mathf.Abs(miliseconds));

        }
	}

}
