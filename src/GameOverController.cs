/*
 * Keeps the last game's result in static fields that outlive scene loads.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {

	public static int point;
	public static bool win;
}
