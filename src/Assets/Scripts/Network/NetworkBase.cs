/*
 * Base for each web request: supplies its URL and body, then handles the response.
 */
using UnityEngine;

public abstract class NetworkBase {
	public bool m_bIsFinished = false;
	public bool m_bIsSuccess = false;

	public abstract string GetURL();
	public abstract string Request();
	public abstract void Receive(int nResultCode, string strResult, string strError);
}
