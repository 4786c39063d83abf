/*
 * Sends game telemetry to the GameAnalytics SDK. Screens and events become colon-joined design
 * events, and level start, completion and failure become GamePlay/Level progression events.
 */
using UnityEngine;
using GameAnalyticsSDK;
public static class Analytics
{
	public static void init()
	{
		GameAnalytics.Initialize ();
	}
	public static void LogScreen(string screenName)
	{
		GameAnalytics.NewDesignEvent( "screenName:"+screenName );
	}
	public static void LogEvent(string eventCategory,string eventName, float value)
	{
		// With category Shop, name Buy and value 2, the event id is "Shop:Buy:2".
		GameAnalytics.NewDesignEvent( eventCategory+":"+eventName+":"+value );
	}
	public static void LogLevelStart(int levelNo)
	{
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start , "GamePlay" , "Level" , levelNo);
	}
	public static void LogLevelComplete(int levelNo)
	{
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete , "GamePlay" , "Level" , levelNo);
	}
	public static void LogLevelFail(int levelNo)
	{
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail , "GamePlay" , "Level" , levelNo);
	}
}
