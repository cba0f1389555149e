/*
 * Publishes the hero as a static instance once Start runs.
 */
using UnityEngine;

public class HeroController : MonoBehaviour {

	public static HeroController instance;

	void Start () {
		instance = this;
	}
}
