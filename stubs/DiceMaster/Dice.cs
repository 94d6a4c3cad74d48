// Stand-in for DiceMaster.Dice (DiceMaster): reports the face it shows through onShowNumber.
using System;
using UnityEngine;

namespace DiceMaster
{
	public class Dice : MonoBehaviour
	{
		public Action<int> onShowNumber;
	}
}
