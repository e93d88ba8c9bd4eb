using UnityEngine;

public class Crittercism : MonoBehaviour
{
	private const string appID = "YOUR_CRITTERCISM_APP_ID";
	
	//CrittercismAndroidPlugin 클래스를 사용하기 위해 android의 config 클래스도 사용해야 합니다.
	void Awake()
	{
		//Android config 클래스 사용하기 
		CrittercismConfig config = new CrittercismConfig ();
		config.SetCustomVersionName ("Development");
		
		CrittercismAndroid.Init(appID , config);
		
		Destroy(this);
	}	
}
