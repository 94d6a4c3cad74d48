// Stand-in for SA.Analytics.Google.Client (Stan's Assets Google Analytics): prints each event hit and
// keeps it.
using System;
using System.Collections.Generic;

namespace SA.Analytics.Google
{
	public class Client
	{
		/// <summary>The hits sent so far as "category/action[/label][/value]", oldest first.</summary>
		public readonly List<string> SentHits = new List<string>();

		public void SendEventHit(string category, string action, string label = "", int val = -1, bool trackLevelName = false)
		{
			string hit = category + "/" + action;
			if (!string.IsNullOrEmpty(label)) hit += "/" + label;
			if (val != -1) hit += "/" + val;
			SentHits.Add(hit);
			Console.WriteLine("[Analytics] " + hit);
		}
	}
}
