// Stand-in for the Umeng analytics SDK: each call writes what it would report to standard output.
using System;

namespace Umeng
{
	public static class Analytics
	{
		public static string AppKey = "stand-in-key";
		public static string ChannelId = "stand-in-channel";

		public static void onResume(string appKey, string channelId)
		{
			Console.WriteLine("[umeng] resume " + appKey + " " + channelId);
		}

		public static void onPause()
		{
			Console.WriteLine("[umeng] pause");
		}

		public static void onKillProcess()
		{
			Console.WriteLine("[umeng] kill");
		}

		public static void Event(string eventId)
		{
			Console.WriteLine("[umeng] event " + eventId);
		}
	}
}
