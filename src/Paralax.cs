using UnityEngine;

/// <summary>
/// One sea tile; Main.startGame lays nine of them in a 3x3 grid, size units apart.
/// </summary>
public class Paralax : MonoBehaviour
{
	public static float size = 1000;
}
