/*
 * Holds the game's sound sources and exposes the last started instance through a static accessor,
 * which throws until some AudioManager has run Start.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

	public AudioSource assetSlow;
	public AudioSource AssetFly;
	public AudioSource AssetShield;
	public AudioSource Points1;
	public AudioSource Points2;
	public AudioSource Points3;
	public AudioSource PlaySound;
	public AudioSource ButtonSound;
	public AudioSource GameOver;

	public static AudioManager instance {
		get {
			if (_instance == null) {
				throw new System.Exception("No Audiomanager instance");
			}
			return _instance;
		}
	}

	private static AudioManager _instance = null;

	void Start()
	{
		_instance = this;
    }
}
