/*
 * Stands in for the Android alert dialog (Cross.Android.AlertDialog). Nobody can press a native
 * button here: the button in Answer when the dialog shows (set by a test, or by the environment
 * setting GAME_DIALOG: Positive, Neutral or Negative, the default) is pressed on a later frame,
 * and the method named for that button is sent by name to the target, with the button's label.
 */
using System;
using UnityEngine;

namespace Cross.Android
{
	public static class AlertDialog
	{
		public enum Button { Positive, Neutral, Negative }

		[Serializable]
		public class Paramater
		{
			public string title = string.Empty;
			public string message = string.Empty;
			public string positive = string.Empty;
			public string neutral = string.Empty;
			public string negative = string.Empty;
			/// <summary>Receives the answer by name.</summary>
			public GameObject target;
			public string positiveMethodName = "Positive";
			public string neutralMethodName = "Neutral";
			public string negativeMethodName = "Negative";
		}

		private class State
		{
			public Button answer = Environment.GetEnvironmentVariable("GAME_DIALOG") == "Positive" ? Button.Positive
				: Environment.GetEnvironmentVariable("GAME_DIALOG") == "Neutral" ? Button.Neutral : Button.Negative;
		}

		/// <summary>The button pressed on each dialog shown (host side).</summary>
		public static Button Answer
		{
			get { return Device.Get<State>().answer; }
			set { Device.Get<State>().answer = value; }
		}

		public static void Show(Paramater paramater)
		{
			if (paramater == null)
				return;
			Debug.Log("AlertDialog: " + paramater.title + " / " + paramater.message);
			Button answer = Answer;
			Device.Later(() =>
			{
				switch (answer)
				{
					case Button.Positive:
						Device.Send(paramater.target, paramater.positiveMethodName, paramater.positive);
						break;
					case Button.Neutral:
						Device.Send(paramater.target, paramater.neutralMethodName, paramater.neutral);
						break;
					default:
						Device.Send(paramater.target, paramater.negativeMethodName, paramater.negative);
						break;
				}
			});
		}
	}
}
