using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The login-bonus roulette's settings, handed over by LoginBonus when the server grants the day's bonus:
/// whether a roulette turn is due, its prize list, and whether its segments are drawn at equal widths.
/// </summary>
public class RouletteManager : MonoBehaviour
{
	public static bool RouletteBonusFlag = false;
	public static bool DispPercentageEqualFlag = true;
	public static List<RouletteList> roulette_list = new List<RouletteList>();

	/// <summary>
	/// One prize of the roulette, as the server's checkUtil lists it.
	/// </summary>
	[Serializable]
	public class RouletteList
	{
	}
}
