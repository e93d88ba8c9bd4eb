/*
 * Push and PushVoc both go through Send, which writes one JSON object (channel, title, text, then
 * every pair added with addParam) and posts it to the webhook path named after the channel. Pairs
 * are never cleared, so they go into every later message from the same instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

// Messages to the team's Slack (a webhook of the game's logger): purchases to the server channel, player mails (VOC).
public class Slack
{
	public enum Channel
	{
		Server,
		VOC,
	}

	private const string WebhookURL = "http://203.0.113.10/logger/slack/";

	private List<KeyValuePair<string, string>> m_vParams = new List<KeyValuePair<string, string>>();

	public void addParam(string key, string value)
	{
		// A null value is stored as an empty string.
		m_vParams.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
	}

	public WWW Push(Channel channel, string text, string title)
	{
		return Send(channel, text, title);
	}

	public WWW PushVoc(Channel channel, string message)
	{
		return Send(channel, message, "VOC");
	}

	private WWW Send(Channel channel, string text, string title)
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("channel");
		// The enum name is lowercased, e.g. Channel.VOC becomes "voc", both here and in the URL's
		// last segment.
		writer.Write(channel.ToString().ToLowerInvariant());
		writer.WritePropertyName("title");
		writer.Write(title ?? string.Empty);
		writer.WritePropertyName("text");
		writer.Write(text ?? string.Empty);
		for (int i = 0; i < m_vParams.Count; i++)
		{
			writer.WritePropertyName(m_vParams[i].Key);
			writer.Write(m_vParams[i].Value);
		}
		writer.WriteObjectEnd();

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		Debug.Log("Slack : " + sb.ToString());
		// Giving WWW post data makes it send a POST; the caller holds the returned WWW to wait on
		// its answer.
		return new WWW(WebhookURL + channel.ToString().ToLowerInvariant(), Encoding.UTF8.GetBytes(sb.ToString()), headers);
	}
}
