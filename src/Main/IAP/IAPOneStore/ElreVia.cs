using UnityEngine;
using System.Collections.Generic;
using System.Text;

// Form values for a POST (application/x-www-form-urlencoded), in the order they were added.
public class ElreVia
{
	private List<KeyValuePair<string, string>> m_vValues = new List<KeyValuePair<string, string>>();

	public void addValue(string key, string value)
	{
		// A null value is kept as empty, so its key is still sent: ("a", "1") then ("b", null)
		// gives "a=1&b=".
		m_vValues.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
	}

	public string PostData
	{
		get
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < m_vValues.Count; i++)
			{
				if (i > 0)
					sb.Append('&');
				sb.Append(WWW.EscapeURL(m_vValues[i].Key));
				sb.Append('=');
				sb.Append(WWW.EscapeURL(m_vValues[i].Value));
			}
			return sb.ToString();
		}
	}

	public WWW MakeRequest(string url)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/x-www-form-urlencoded";
		return new WWW(url, Encoding.UTF8.GetBytes(PostData), headers);
	}
}
