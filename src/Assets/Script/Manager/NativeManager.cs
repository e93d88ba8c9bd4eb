using UnityEngine;
using System;
using System.Globalization;
using DefineEnum;

namespace HDNative
{
	// The game's side of its Android plug-in: asks the activity for the push token, the country and the installed
	// packages; the plug-in answers through UnitySendMessage to this object (OnGCMToken, OnGCMError, OnCountryCode,
	// OnPackageInstalled). With no activity (no Java VM) the answers are made here: no token, the system's region.
	public class NativeManager : MonoBehaviour
	{
		private static NativeManager _instance = null;

		public static NativeManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(NativeManager)) as NativeManager;

					if (_instance == null)
					{
						GameObject container = new GameObject("NativeManager");
						DontDestroyOnLoad(container);
						_instance = container.AddComponent<NativeManager>();
					}
				}
				return _instance;
			}
		}

		// Packages whose presence the game asks about (the Naver cafe app of the community button).
		public static readonly string[] CheckPackages = { "com.nhn.android.navercafe" };
		public bool[] m_bPackageInstalled = new bool[CheckPackages.Length];

		private AndroidJavaObject m_Activity;

		private AndroidJavaObject Activity()
		{
			if (m_Activity == null)
			{
				try
				{
					AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					m_Activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				}
				catch (Exception ex)
				{
					Debug.LogFormat("NativeManager : {0}", ex.Message);
					m_Activity = null;
				}
			}
			return m_Activity;
		}

		// Registers for push messages; the token comes back in OnGCMToken (Title waits for it, eNextState).
		public void GCMInit()
		{
			DataManager.instance.eNextState = NextEnum.GettingPath;
			AndroidJavaObject activity = Activity();
			if (activity == null)
			{
				OnGCMError("no activity");
				return;
			}
			activity.Call("GCMInit", gameObject.name, "OnGCMToken", "OnGCMError");
		}

		public void OnGCMToken(string token)
		{
			DataManager.instance.m_strToken = token;
			DataManager.instance.eNextState = string.IsNullOrEmpty(token) ? NextEnum.Error : NextEnum.Complete;
		}

		public void OnGCMError(string message)
		{
			Debug.LogFormat("NativeManager : push registration failed ({0})", message);
			DataManager.instance.eNextState = NextEnum.Error;
		}

		// The device's country (two letters); the title screen keeps it for the server (GetCountryCode).
		public void CountryCodeInit()
		{
			AndroidJavaObject activity = Activity();
			if (activity != null)
			{
				activity.Call("GetCountryCode", gameObject.name, "OnCountryCode");
				return;
			}
			string cc = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name))
					cc = new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				cc = string.Empty;
			}
			OnCountryCode(cc);
		}

		public void OnCountryCode(string cc)
		{
			TitleManager title = FindObjectOfType(typeof(TitleManager)) as TitleManager;
			if (title != null)
				title.GetCountryCode(cc);
			else if (!string.IsNullOrEmpty(cc))
				DataManager.instance.mCountryCode = cc;
		}

		public void GetPackageInstalled()
		{
			AndroidJavaObject activity = Activity();
			for (int i = 0; i < CheckPackages.Length; i++)
			{
				m_bPackageInstalled[i] = false;
				if (activity != null)
					activity.Call("GetPackageInstalled", gameObject.name, "OnPackageInstalled", CheckPackages[i]);
			}
		}

		// "package:1" or "package:0".
		public void OnPackageInstalled(string answer)
		{
			if (string.IsNullOrEmpty(answer))
				return;
			int sep = answer.LastIndexOf(':');
			string package = sep < 0 ? answer : answer.Substring(0, sep);
			int index = Array.IndexOf(CheckPackages, package);
			if (index >= 0)
				m_bPackageInstalled[index] = sep >= 0 && answer.Substring(sep + 1) == "1";
		}
	}
}
