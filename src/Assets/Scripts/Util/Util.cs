using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;

// The game's helpers: coordinates of the 720x1280 design screen, small moves, Spine shortcuts, time and files.
// "User" coordinates are design pixels (0,0 bottom-left, 720x1280); "Unity" coordinates are the game world
// (the same origin, 640 design pixels to a unit: the 1280-high screen is two units, as the camera sees it);
// "Ngui" coordinates are UI pixels around the centre of the screen.
public class Util : MonoBehaviour
{
	private static Util _instance = null;

	public static Util instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Util)) as Util;

				if (_instance == null)
				{
					GameObject container = new GameObject("Util");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent<Util>();
				}
			}
			return _instance;
		}
	}

	public const float ScreenWidth = 720f;
	public const float ScreenHeight = 1280f;
	public const float PixelPerUnit = 640f;

	// Screen width in UI pixels over the design width (1 on a 9:16 screen, more on a wider one).
	public float FixedRatio
	{
		get
		{
			if (Screen.width <= 0 || Screen.height <= 0)
				return 1f;
			return ((float)Screen.width / Screen.height) / (ScreenWidth / ScreenHeight);
		}
	}

	public float getResolutionX(float x)
	{
		return x / PixelPerUnit;
	}

	public float getResolutionY(float y)
	{
		return y / PixelPerUnit;
	}

	public Vector3 UserToUnityPosition(Vector3 user)
	{
		return new Vector3(getResolutionX(user.x), getResolutionY(user.y), user.z);
	}

	public Vector3 UnityToUserPosition(Vector3 unity)
	{
		return new Vector3(unity.x * PixelPerUnit, unity.y * PixelPerUnit, unity.z);
	}

	public Vector3 UserToNguiPosition(Vector3 user)
	{
		return new Vector3(user.x - ScreenWidth * 0.5f, user.y - ScreenHeight * 0.5f, user.z);
	}

	public Vector3 NguiToUserPosition(Vector3 ngui)
	{
		return new Vector3(ngui.x + ScreenWidth * 0.5f, ngui.y + ScreenHeight * 0.5f, ngui.z);
	}

	// Unity (world) position -> UI position: where a HUD text over a world object goes.
	public Vector3 UbpToUsp(Vector3 unity)
	{
		Vector3 ngui = UserToNguiPosition(UnityToUserPosition(unity));
		ngui.z = 0f;
		return ngui;
	}

	// Puts an object at a design-pixel position of the world.
	public void setPosition(GameObject obj, Vector3 user)
	{
		if (obj == null)
			return;
		obj.transform.localPosition = UserToUnityPosition(user);
	}

	public void setScale(GameObject obj, Vector3 scale)
	{
		if (obj == null)
			return;
		obj.transform.localScale = scale;
	}

	// Moves an object's local position from start to end over time seconds (run it with StartCoroutine).
	public IEnumerator MoveToPosition(GameObject obj, Vector3 start, Vector3 end, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			if (obj == null)
				yield break;
			obj.transform.localPosition = Vector3.Lerp(start, end, elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		if (obj != null)
			obj.transform.localPosition = end;
	}

	// Scales an object's local scale from start to end over time seconds (run it with StartCoroutine).
	public IEnumerator ScaleToScale(GameObject obj, Vector3 start, Vector3 end, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			if (obj == null)
				yield break;
			obj.transform.localScale = Vector3.Lerp(start, end, elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		if (obj != null)
			obj.transform.localScale = end;
	}

	public void PlaySpineAnimation(SkeletonAnimation anim, string name, bool loop, float timeScale = 1f)
	{
		if (anim == null)
			return;
		anim.timeScale = timeScale;
		anim.state.SetAnimation(0, name, loop);
	}

	public void SpineSkinChange(SkeletonAnimation anim, string skinName)
	{
		if (anim == null)
			return;
		anim.skeleton.SetSkin(skinName);
	}

	// Rate whose 60th power is the distance: Pow(rate, 60 * t / time) runs from 1 to the distance as t goes 0..time.
	public float getAccelRate(float distance, float time)
	{
		if (distance <= 1f || time <= 0f)
			return 1f;
		return Mathf.Pow(distance, 1f / (60f * time));
	}

	// Share of duration seconds gone since start (can exceed 1).
	public double GetTimePercent(DateTime start, double duration)
	{
		if (duration <= 0)
			return 1.0;
		return (DateTime.UtcNow - start).TotalSeconds / duration;
	}

	// The same from a Time.realtimeSinceStartup start.
	public double GetTimePercent(float start, double duration)
	{
		if (duration <= 0)
			return 1.0;
		return (Time.realtimeSinceStartup - start) / duration;
	}

	// Sine wave of the given amplitude: degrees per period, time since start (Time.realtimeSinceStartup).
	public double GetSin(float degreesPerPeriod, float start, float amplitude, float period)
	{
		if (period <= 0f)
			return 0.0;
		double angle = degreesPerPeriod * (Time.realtimeSinceStartup - start) / period;
		return amplitude * Math.Sin(angle * Math.PI / 180.0);
	}

	public void WaitAfterCallback(float seconds, Action callback)
	{
		StartCoroutine(WaitAfter(seconds, callback));
	}

	private IEnumerator WaitAfter(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		if (callback == null)
			yield break;
		// No call back into an object destroyed meanwhile (a monster gone before its freeze ends).
		if (callback.Target is UnityEngine.Object && (UnityEngine.Object)callback.Target == null)
			yield break;
		callback();
	}

	// A device id of this installation, made once and kept.
	public string GetUniqueID()
	{
		const string key = "HDUniqueID";
		string id = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(key, id);
			PlayerPrefs.Save();
		}
		return id;
	}

	// Is the object (its collider box, if given) on the 720x1280 screen?
	public bool isObjectInScreen(GameObject obj, BoxCollider2D collider = null)
	{
		if (obj == null)
			return false;
		Vector3 pos = UnityToUserPosition(obj.transform.localPosition);
		float halfW = 0f, halfH = 0f;
		if (collider != null)
		{
			halfW = collider.size.x * Mathf.Abs(obj.transform.localScale.x) * PixelPerUnit * 0.5f;
			halfH = collider.size.y * Mathf.Abs(obj.transform.localScale.y) * PixelPerUnit * 0.5f;
		}
		return pos.x + halfW >= 0f && pos.x - halfW <= ScreenWidth && pos.y + halfH >= 0f && pos.y - halfH <= ScreenHeight;
	}

	// Rects as (left, bottom, right, top): do they overlap?
	public bool getRectCollisionCheckForUnity(Vector4 a, Vector4 b)
	{
		return a.x <= b.z && b.x <= a.z && a.y <= b.w && b.y <= a.w;
	}

	// Deletes a file of the save folder.
	public void FileDelete(string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		if (File.Exists(path))
			File.Delete(path);
	}

	// Flat JSON object -> name/value table (numbers as long or double, strings, bools; nested values as JSON text).
	public static Dictionary<string, object> parseJson(string json)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		if (string.IsNullOrEmpty(json))
			return result;
		using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json))
		{
			if (doc.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
				return result;
			foreach (System.Text.Json.JsonProperty p in doc.RootElement.EnumerateObject())
			{
				System.Text.Json.JsonElement v = p.Value;
				long l;
				switch (v.ValueKind)
				{
				case System.Text.Json.JsonValueKind.String: result[p.Name] = v.GetString(); break;
				case System.Text.Json.JsonValueKind.Number: result[p.Name] = v.TryGetInt64(out l) ? (object)l : v.GetDouble(); break;
				case System.Text.Json.JsonValueKind.True: result[p.Name] = true; break;
				case System.Text.Json.JsonValueKind.False: result[p.Name] = false; break;
				case System.Text.Json.JsonValueKind.Null: result[p.Name] = null; break;
				default: result[p.Name] = v.GetRawText(); break;
				}
			}
		}
		return result;
	}
}
