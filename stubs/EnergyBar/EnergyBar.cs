// Stand-in for EnergyBar (Energy Bar Toolkit): keeps the value it is given.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent;

	public void SetValueCurrent(int value) { valueCurrent = value; }
}
