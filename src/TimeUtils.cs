using System;
using System.Globalization;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The clocks the managers read. The device clock is always there; network time (the "N" series)
/// is the time server's clock, kept as an offset from the device clock once the server has
/// answered. The server's address is the setting: PlayerPrefs "timeserver" when set, else the text
/// of Resources/TimeServer. A fetch that fails or times out leaves IsNetworkTime false.
/// </summary>
public static class TimeUtils
{
	const string KEY_TIME_SERVER = "timeserver";
	const string NAME_TIME_SERVER_RES = "TimeServer";
	const string KEY_REAL_TIME_LAST = "realtimelast";

	static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>
	/// The fetch under way; it ends with the server's clock minus the device clock.
	/// </summary>
	static Task<TimeSpan> taskNetOffset;
	static TimeSpan tsNetOffset;
	static bool bNetworkTime;

	/// <summary>
	/// Now: the device clock moved by the last network offset (none until the server answers).
	/// </summary>
	public static DateTime NowInstant()
	{
		return DateTime.Now + tsNetOffset;
	}

	/// <summary>
	/// Asks the time server for its clock without waiting; IsNetworkTime takes the answer once it
	/// is in. A fetch already under way is left to finish.
	/// </summary>
	public static void SetDTNow()
	{
		if (taskNetOffset != null)
			return;

		TextAsset taUrl = Resources.Load<TextAsset>(NAME_TIME_SERVER_RES);
		string strUrl = PlayerPrefs.GetString(KEY_TIME_SERVER, (taUrl != null) ? taUrl.text.Trim() : "");
		taskNetOffset = Task.Run(async () =>
		{
			string strAnswer = await httpClient.GetStringAsync(strUrl);
			DateTime dtAnswer = DateTime.Now;
			TapChefDataFormat.TimeInfoFormat timeInfo = JsonSerializer.Deserialize<TapChefDataFormat.TimeInfoFormat>(strAnswer, jsonOptions);
			return DateTime.Parse(timeInfo.ServerTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime() - dtAnswer;
		});
	}

	/// <summary>
	/// Fetches network time now, waiting at most the request timeout (3 s), so the away-time pass
	/// that follows knows whether the server answered.
	/// </summary>
	public static void SetDTNowInstant()
	{
		SetDTNow();
		// WhenAny ends however the fetch ends, so a failed fetch does not throw here.
		Task.WhenAny(taskNetOffset).Wait();
		IsNetworkTime();
	}

	/// <summary>
	/// True once the server has answered; a finished fetch that failed turns it false again.
	/// </summary>
	public static bool IsNetworkTime()
	{
		if (taskNetOffset != null && taskNetOffset.IsCompleted)
		{
			bNetworkTime = taskNetOffset.IsCompletedSuccessfully;
			if (bNetworkTime)
				tsNetOffset = taskNetOffset.Result;
			else
				Debug.Log("TimeUtils: no network time: " + taskNetOffset.Exception.GetBaseException().Message);
			taskNetOffset = null;
		}
		return bNetworkTime;
	}

	/// <summary>
	/// Seconds from the saved last connect to now by the device clock.
	/// </summary>
	public static long GetReAccessTime()
	{
		return (long)(DateTime.Now - TCDataMgr.playData.LatestConnect).TotalSeconds;
	}

	/// <summary>
	/// Seconds from the saved last connect to now by network time (the device clock until the
	/// server has answered).
	/// </summary>
	public static long GetReAccessTimeN()
	{
		return (long)(NowInstant() - TCDataMgr.playData.LatestConnect).TotalSeconds;
	}

	/// <summary>
	/// Saves the real-time mark: now in Unix seconds, as text under PlayerPrefs "realtimelast".
	/// </summary>
	public static void SetRealTimeLast()
	{
		PlayerPrefs.SetString(KEY_REAL_TIME_LAST, GetNowStamp().ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Seconds since the real-time mark.
	/// </summary>
	public static long GetRealTimeStamp()
	{
		return GetNowStamp() - long.Parse(PlayerPrefs.GetString(KEY_REAL_TIME_LAST, "0"), CultureInfo.InvariantCulture);
	}

	static long GetNowStamp()
	{
		return new DateTimeOffset(NowInstant()).ToUnixTimeSeconds();
	}
}
