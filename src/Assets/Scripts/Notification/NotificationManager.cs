using UnityEngine;

public class NotificationManager {
	
	public enum NotificationExecuteMode
	{
		/// <summary>
		///이 알림은 허용된 오차안에서 발생할 수 있다. (베터리 효율적, 추천)
		/// </summary>
		Inexact		= 0,
		/// <summary>
		///이 알림은 정확한 순간에 발생할 수 있는 상관이 없다.
		/// </summary>
		Exact		= 1,
		/// <summary>
		/// 이 알림은 정확한 순간에 장치가 유휴하려고 하더라도 발생할 수 있다. (EXACT_AND_ALLOW_WHILE_IDLE == 시간 만큼 장치가 깨우기 때문에...)
		/// </summary>
		ExactAndAllowWhileIdle	= 2
	}
	
	public NotificationManager()
	{}
	
	static string fullClassName = "com.honeydew.gowar.AndroidNotification";
	static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
}
