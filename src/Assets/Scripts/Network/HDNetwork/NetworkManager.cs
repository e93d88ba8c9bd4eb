/*
 * Sends request packets to a web server as UTF-8 JSON POST bodies and reports each outcome back
 * through the packet's Receive method. The singleton accessor finds or creates one persistent
 * component. Web_Request starts a coroutine that posts the packet's Request() text to its GetURL()
 * address. That coroutine polls the download each frame, and Receive gets code 0 with the body on
 * success or -1 on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HDNetwork
{
	public class NetworkManager : MonoBehaviour
	{
		private static NetworkManager _instance;

		public string DefaultURL = "http://203.0.113.10/";

		public static NetworkManager instance
		{
			get
			{
				if(_instance == null)
				{
					// Reuses a component already present in the scene before creating a new one.
					_instance = FindObjectOfType<NetworkManager>();
					if(_instance == null)
					{
						GameObject go = new GameObject("DataManager");
						// Kept across scene loads so the cached instance stays valid.
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<NetworkManager>();
					}
				}
				return _instance;
			}
		}

		public void Web_Request(NetworkBase requestPacket, bool isForced = false)
		{
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				requestPacket.m_bIsFinished = true;
				requestPacket.m_bIsSuccess = false;

				if(requestPacket != null) {
					requestPacket.Receive(-1, string.Empty, string.Empty);
				}
			}
			else {
				StartCoroutine (SendPacket (requestPacket.GetURL(), requestPacket));
			}
		}

		IEnumerator SendPacket(string URL, NetworkBase baseData)
		{
			string data = baseData.Request();
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			
			Dictionary<string, string> header = new Dictionary<string, string>();
			
			header.Add("Content-Type", "text/json");
			header.Add("Content-Length", data.Length.ToString());
			
			WWW sendWWW = new WWW (URL, encoding.GetBytes(data), header);

			float timer = 0.0f;
			bool failed = false;
			while(!sendWWW.isDone)
			{
				// The timer adds scaled frame time, so the request times out once more than five
				// scaled seconds have passed; with Time.timeScale at zero it never times out.
				if (timer > 5.0f) {
					failed = true;
					break;
				}
				timer += Time.deltaTime;
				yield return null;
			}
			
			if (failed) {
				sendWWW.Dispose();
				// DataManager's bSignFlag is raised only on timeout, not on a server or transport
				// error.
				DataManager.instance.bSignFlag = true;
				if(baseData != null) {
					baseData.Receive(-1, string.Empty, string.Empty);
				}
				yield break;
			}

			// An empty error string means success, giving code 0 with the response body; otherwise
			// code -1 is passed with both the body and the error text.
			if(string.IsNullOrEmpty(sendWWW.error)) {
				if(baseData != null) {
					baseData.Receive(0, sendWWW.text, sendWWW.error);
				}
			}
			else {
				if(baseData != null) {
					baseData.Receive(-1, sendWWW.text, sendWWW.error);
				}
			}
		}

		public void Web_DirectRequest(string URL)
		{
			StartCoroutine (SendDirectPacket (URL));
		}
		
		IEnumerator SendDirectPacket(string URL)
		{
			WWW sendWWW = new WWW (URL);
			
			float timer = 0.0f;
			bool failed = false;
			while(!sendWWW.isDone)
			{
				if (timer > 5.0f) {
					failed = true;
					break;
				}
				timer += Time.deltaTime;
				yield return null;
			}
			
			// The response of a direct request is never read; only a timeout is logged.
			if (failed) {
				Debug.Log ("Partner Error");
				sendWWW.Dispose();
			}
		}
	}
}
