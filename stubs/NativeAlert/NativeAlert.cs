// Stand-in for the device's native alert dialog (NativeAlert.cs, a native plugin): there is no OS dialog here. The
// alert shown is kept (title, message, buttons) and Press(button) stands for the player's press,
// which tells the callbacks the text of the button pressed.
using System;

public static class NativeAlert
{
	private static Action<string> _callbacks;

	public static string title { get; private set; }
	public static string message { get; private set; }
	public static string[] buttons { get; private set; }

	public static void ShowAlert(string alertTitle, string alertMessage, Action<string> callback, params string[] alertButtons)
	{
		title = alertTitle;
		message = alertMessage;
		buttons = alertButtons;
		_callbacks -= callback;
		_callbacks += callback;
	}

	public static void ClearAlertCallback(Action<string> callback)
	{
		_callbacks -= callback;
	}

	public static void Press(string button)
	{
		buttons = null;
		_callbacks?.Invoke(button);
	}
}
