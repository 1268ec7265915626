/*
 * Copies the inspector-assigned BGM object and audio sources into static fields in Awake. After
 * that, other scripts can play sounds through SoundMng.btnTap and similar fields without holding a
 * reference.
 */
using UnityEngine;

public class SoundMng : MonoBehaviour {

	public GameObject BgmObj;
	public static GameObject bgmObj;
	public AudioSource MainBgm;
	public AudioSource BtnTap;
	public AudioSource ItemOn;
	public AudioSource ItemOff;
	public AudioSource GetCoin;
	public AudioSource KeyType;
	public static AudioSource mainBgm;
	public static AudioSource btnTap;
	public static AudioSource itemOn;
	public static AudioSource itemOff;
	public static AudioSource getCoin;
	public static AudioSource keyType;

	void Awake()
	{
		bgmObj = BgmObj;
		mainBgm = MainBgm;
		btnTap = BtnTap;
		itemOn = ItemOn;
		itemOff = ItemOff;
		getCoin = GetCoin;
		keyType = KeyType;
	}

}
