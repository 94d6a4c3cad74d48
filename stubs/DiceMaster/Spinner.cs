// Stand-in for DiceMaster.Spinner (DiceMaster): spins the twelve-sided die for a second of game time,
// then the Dice on the same object shows a random face.
using System;
using System.Collections;
using UnityEngine;

namespace DiceMaster
{
	public class Spinner : MonoBehaviour
	{
		public void Trigger(object args) { StartCoroutine(Spin()); }

		IEnumerator Spin()
		{
			yield return new WaitForSeconds(1f);
			int face = UnityEngine.Random.Range(1, 13);
			Console.WriteLine("[Dice] " + face);
			var dice = GetComponent<Dice>();
			if (dice != null && dice.onShowNumber != null) dice.onShowNumber(face);
		}
	}
}
