/*
 * Holds a static currency balance and per-item goods counts; the update and init methods have
 * empty bodies, so neither value changes through them.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BankLocalStoreInfo
{
	public static int CurrencyBalance = 0;
	public static Dictionary<string, int> GoodsBalances = new Dictionary<string, int> ();
	
	public static void UpdateBalances ()
	{
	}
	
	public static void Init ()
	{
	
	}
}
