/*
 * Caches yield instructions so coroutines reuse one WaitForSeconds per distinct duration, plus
 * single shared end-of-frame and fixed-update waits, instead of allocating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Yielders
{
	static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100); 
	static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
	static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();
	
	public static WaitForEndOfFrame EndOfFrame
	{
		get { return _endOfFrame; }
	}
	
	public static WaitForFixedUpdate FixedUpdate
	{
		get { return _fixedUpdate; }
	}
	
	public static WaitForSeconds Get(float seconds)
	{
		// Keys match by exact float equality, so each distinct value gets its own entry.
		if(!_timeInterval.ContainsKey(seconds))
			_timeInterval.Add(seconds, new WaitForSeconds(seconds));
		
		return _timeInterval[seconds];
	}
}
