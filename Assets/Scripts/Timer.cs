/*
 * One-shot countdown. StartTimer stores a time, a receiver and a tag, and Update counts down while
 * unpaused. At zero it pauses and sends FinishTimer with the tag. Calling StartTimer again
 * restarts it with the new values.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	float timer;
	bool pauseFlg = true;        // true値の間タイマー停止
	GameObject obj;       // タイマー開始依頼者
	int timerTag = 0;        // タイマーを終了させる相手に示すタスク名
	void Update()
	{
	    if(pauseFlg)
	        return;
	
	    timer -= Time.deltaTime;
	
	    if(0 >= timer)
	    {   // タイマーが終着に辿り着いていたらタイマーを止め、依頼者にタイマー終了を告げる。
	        pauseFlg = true;
	        obj.SendMessage("FinishTimer",timerTag);
	    }
	}
	
	public void StartTimer(GameObject setObj,int setTag,float setTime)
	{
	    timer = setTime;
	    obj = setObj;
	    timerTag = setTag;
	    pauseFlg = false;
	}
}
