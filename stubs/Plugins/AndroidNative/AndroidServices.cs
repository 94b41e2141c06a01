// Stands in for Stan's Android Native plug-in: Google Analytics, toasts and native message boxes.
// Nothing is shown or sent; analytics and toasts record each call for the host to read.
using System.Collections.Generic;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	// stand-in only: what was asked, e.g. "StartTracking", "SendView Loby", "SendEvent Parts/Upgrade/Ship01"
	public readonly List<string> Sent = new List<string>();

	public void StartTracking()
	{
		Sent.Add("StartTracking");
	}

	public void SendView(string appScreen)
	{
		Sent.Add("SendView " + appScreen);
	}

	public void SendEvent(string category, string action, string label)
	{
		Sent.Add("SendEvent " + category + "/" + action + "/" + label);
	}

	public void SendEvent(string category, string action, string label, long value)
	{
		Sent.Add("SendEvent " + category + "/" + action + "/" + label + "/" + value);
	}
}

public class AndroidToast
{
	// stand-in only: the texts shown
	public static readonly List<string> Shown = new List<string>();

	/// <summary>
	/// duration is ignored; only the text is kept.
	/// </summary>
	public static void ShowToastNotification(string text, int duration)
	{
		Shown.Add(text);
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		return new AndroidMessage();
	}
}
