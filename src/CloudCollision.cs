/*
 * Reacts to something entering a cloud's trigger by sending a thunder bolt toward (0, -5, 0) and,
 * when it arrives, taking a life through the CloudController on the object named SCRIPT. The
 * canCollide flag lets each cloud have one bolt out at a time. It is cleared when a bolt fires and
 * set again only after a hit that does not end the game. A hit switches the pelican's head to
 * sequence child 1, and ResetHead puts child 0 back 0.6 seconds later.
 */
using System.Collections;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;

public class CloudCollision : MonoBehaviour
{
	public GameObject ThunderEffect;

	private GameObject Pelican;
	private ObjectSequence PelicanHeadSequence;
	private bool canCollide = true;
	public ParticleSystemCleaner CloudThunder;
	public Transform gPosition;
	private GameObject main;
	private CloudController mainScript;
	public float volumeIndex;

	private void Start()
	{
		main = GameObject.Find("SCRIPT");
		Pelican = GameObject.Find("Pelican");
		PelicanHeadSequence = Pelican.GetComponent<ObjectSequence>();
		mainScript = main.GetComponent<CloudController>();
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DoCollision;
	}

	private void DoCollision(ColliderEventSystem eventTarget, Collider2D col)
	{
		if (canCollide)
		{
			if (col.tag == "closeButton")
			{
				return;
			}

			// No bolt fires while an object with this clone name exists in the scene.
			if (GameObject.Find("Toon Bzz 01 PS(Clone)") != null)
			{
				return;
			}

			canCollide = false;
			// ThunderFXClip is built with ThunderFX.Length entries, so this index fits both
			// arrays.
			var index = Random.Range(0, mainScript.ThunderFX.Length);
			mainScript.sManager.Play(mainScript.ThunderFXClip[index]);
			mainScript.ThunderFXClip[index].RelativeVolume = volumeIndex;
			Instantiate(CloudThunder, col.transform.position, Quaternion.identity);
			var thunder = Instantiate(ThunderEffect, col.transform.position, Quaternion.identity);
			thunder.transform.LookAt2D(new Vector3(0, -5, 0));
			thunder.transform.DOMove(new Vector3(0, -5, 0), 1f).SetEase(Ease.Linear).OnComplete(delegate
			{
				Debug.Log("Bad!");
				// When the last life is gone, all tweens and spawning stop before die(BAD).
				if (mainScript.lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					DOTween.KillAll();
					mainScript.die(CloudController.BAD);
					mainScript.StopAllCoroutines();
				}
				else
				{
					PelicanHeadSequence.setCurrentChildIndex(1);
					mainScript.sManager.Play(mainScript.BadFXClip);
					Destroy(thunder);
					canCollide = true;
					StartCoroutine(ResetHead());
				}
			});
		}
	}

	private IEnumerator ResetHead()
	{
		yield return new WaitForSeconds(0.6f);
		PelicanHeadSequence.setCurrentChildIndex(0);
	}
}
