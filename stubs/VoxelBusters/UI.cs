// Stand-in for VoxelBusters.NativePlugins.UI (VoxelBusters Native Plugins): an alert prints its text
// and is answered with its only button on the next frame.
using System;
using UnityEngine.StandIn;

namespace VoxelBusters.NativePlugins
{
	public class UI
	{
		public delegate void AlertDialogCompletion(string _buttonPressed);

		public void ShowAlertDialogWithSingleButton(string title, string message, string button, AlertDialogCompletion onCompletion)
		{
			Console.WriteLine("[Alert] " + title + " " + message + " [" + button + "]");
			if (onCompletion != null) Engine.RunNextFrame(() => onCompletion(button));
		}
	}
}
