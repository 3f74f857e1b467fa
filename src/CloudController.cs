/*
 * Registers the sound clips with a freshly reset SoundManager, then spawns clouds forever, one
 * every waitTime seconds. Each cloud starts at x = -12 or x = 12 at a random height between minY
 * and maxY. It tweens straight to the opposite edge, where it is destroyed. CloudCollision and
 * ShieldController use its clips and lifeHud, and they stop spawning with StopAllCoroutines.
 */
using System.Collections;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using UnityEngine;

public class CloudController : MainGameScript
{
	public LifeHUD lifeHud;
	public AudioClip[] ThunderFX;
	public AudioClip GoodFX;
	public AudioClip BadFX;

	public GameObject Cloud;
	public float maxY;
	public float minY;
	public float xPos;
	public float waitTime;

	[HideInInspector]
	public SoundManager sManager;

	[HideInInspector]
	public SoundClip[] ThunderFXClip;

	[HideInInspector]
	public SoundClip GoodFXClip;

	[HideInInspector]
	public SoundClip BadFXClip;


	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		ThunderFXClip = new SoundClip[ThunderFX.Length];
		for (int i = 0; i < ThunderFX.Length; i++)
		{
			ThunderFXClip[i] = sManager.addSound(ThunderFX[i], "SFX");
		}

		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		BadFXClip = sManager.addSound(BadFX, "SFX");
		StartCoroutine(Spawn());
	}

	private IEnumerator Spawn()
	{
		while (true)
		{
			var random = Random.Range(0, 2);
			if (random == 0)
				xPos = -12;
			else
				xPos = 12;

			Vector3 cloudPosition = new Vector3(xPos, Random.Range(minY, maxY), 0);
			var cloud = Instantiate(Cloud, cloudPosition, Quaternion.identity);

			if (xPos < 0)
			{
				// Random.Range with int arguments excludes 20, so a crossing takes 10 to 19
				// seconds.
				cloud.transform.DOMoveX(12, Random.Range(10, 20)).SetEase(Ease.Linear).OnComplete(delegate
				{
					Destroy(cloud.gameObject);
				});
			}
			else
			{
				cloud.transform.DOMoveX(-12, Random.Range(10, 20)).SetEase(Ease.Linear).OnComplete(delegate
				{
					Destroy(cloud.gameObject);
				});
			}

			yield return new WaitForSeconds(waitTime);
		}
	}
}
