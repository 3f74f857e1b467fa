/*
 * Runs the butterfly-catching minigame. The player starts hidden in the bush, and a click jumps
 * them out. After that, clicks walk along X, catch a butterfly in range or walk toward one out of
 * range, or jump back to the hiding place. Butterflies spawn every butterflySpawnRate seconds, and
 * enemies spawn every enemySpawnTimer seconds after a 15 s delay. canClick closes input during
 * jumps and catches, and isEnd stops everything once lives run out or enough butterflies are
 * caught.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using SelbeRio.Events;

public class ButterflyTycoon : MainGameScript {

	public AudioClip badFx;
	public AudioClip goodFX;
	public LifeHUD lifeHUD;
	public ParticleSystemCleaner goodEffectPrefab;

	public float enemySpawnTimer = 30f;
	public float enemyWalkSpeed = 10f;
	public int butterflyNeededToWin = 20;
	public float rangeToCatchNutterfly = 3f;
	public float timeCalcSpeed = 0.1f;

	public Transform proggressBarButterfly;
	public GameObject butterflyPrefab;
	public float butterflySpawnRate = 5;
	public Transform[] spawnPoints;
	public Transform playerTransform;
	public Animator playerAnimator;
	public SpriteRenderer playerRenderer;
	public Transform[] enemyTransforms;
	public Transform bushTransform;

	public bool canClick = false;

	/// <summary>
	/// Starts at 1 so the first SpawnEnemy uses enemy 0; later calls alternate 1, 0, 1.
	/// </summary>
	private int LastEnemyIndex = 1;
	private Vector3 mousePos;
	private TimeCalculator timeCalc;
	private int butterflyCatched = 0;
	private float proggresBarIncreaseRate;
	private bool isEnd = false;
	private bool isHiding = false;
	private float playerOriginalY;
	private bool isBlinking = false;
	/// <summary>
	/// A butterfly that was clicked while out of range. It is re-checked when the walk ends or the
	/// player touches a butterfly, then cleared.
	/// </summary>
	private Transform butterflyToCatch = null;

	private SoundManager sManager;
	private SoundClip badFXClip,goodFXClip;
	
	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		badFXClip = sManager.addSound (badFx, "SFX");
		goodFXClip = sManager.addSound (goodFX, "SFX");
		timeCalc = new TimeCalculator (1, timeCalcSpeed);
		playerTransform.gameObject.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += PlayerTriggerEntered;

		// Below 3 it is raised to 3. The bar travels 5.828 units in total, split across the
		// catches needed: with 20 needed, each catch moves it 0.2914.
		if (butterflyNeededToWin < 3)
			butterflyNeededToWin = 3;
		proggresBarIncreaseRate = 5.828f / butterflyNeededToWin;

		// Saved before the player is snapped into the bush, so jumping out lands back on this Y.
		playerOriginalY = playerTransform.position.y;
		playerAnimator.Play ("staying_front_felina", 0);
		ChangeSortinglayerTo1 ();
		playerRenderer.flipX = false;	
		playerTransform.position = bushTransform.position;
		isHiding = true;

		// Spawns start immediately and repeat; the methods are invoked by name, so renaming them
		// breaks spawning.
		InvokeRepeating ("SpawnButterfly", 0, butterflySpawnRate);

		InvokeRepeating ("SpawnEnemy", 15, enemySpawnTimer);

		canClick = true;
	}

	/// <summary>
	/// Contacts are ignored after the end, while hiding, and while canClick is false, which
	/// includes jumps and the one-second catch cooldown. A butterfly contact catches the pending
	/// clicked butterfly if it is in range, not necessarily the one touched.
	/// </summary>
	void PlayerTriggerEntered (ColliderEventSystem eventTarget, Collider2D other)
	{
		if (isEnd)
			return;
		if (isHiding)
			return;
		if (!canClick)
			return;
		
		if (other.tag == "fluture") {
			playerTransform.DOKill ();
			playerAnimator.Play ("staying_side_felina", 0);
			if(butterflyToCatch != null){
				if (Vector2.Distance (butterflyToCatch.position, playerTransform.position) <= rangeToCatchNutterfly) {
					canClick = false;
					CatchButterfly (butterflyToCatch);
				}
				butterflyToCatch = null;
			}
		} else if (other.tag == "enemy") {
			
			// The blink gives 2 s of immunity (10 cycles of 0.1 s off and 0.1 s on).
			if (isBlinking)
				return;
			playerTransform.DOKill ();
			playerAnimator.Play ("staying_side_felina", 0);
			StartCoroutine (StartBlinking ());
			
			
			Debug.Log ("PLAYER CAUGHT!");
			sManager.Play (badFXClip);
			
			if (lifeHUD.decreaseLifes () <= 0) {
				canClick = false;
				isEnd = true;
				// CancelInvoke stops both repeating spawners and any pending delayed call on this
				// script.
				CancelInvoke ();
				Debug.Log ("END GAME BAD!");
				die (BAD);
			} 
		}
	}

	IEnumerator StartBlinking(){		
		isBlinking = true;
		for(int i=0;i<10;i++){
			playerRenderer.enabled = false;
			yield return new WaitForSeconds (0.1f);
			playerRenderer.enabled = true;
			yield return new WaitForSeconds (0.1f);
		}
		isBlinking = false;
	}

	void SpawnButterfly(){
		if (isEnd)
			return;
		// Random.Range with ints excludes the upper bound, so only spawn points 0 and 1 are used.
		int spawnPointIndex = UnityEngine.Random.Range (0,2);
		Instantiate (butterflyPrefab, spawnPoints [spawnPointIndex].position, Quaternion.identity);
	}

	void SpawnEnemy(){
		if (isEnd)
			return;
		int spawnPointIndex = UnityEngine.Random.Range (0, 2);

		int enemyIndex = 0; 
		if (LastEnemyIndex == 1)
			enemyIndex = 0; 
		else
			enemyIndex = 1;
		LastEnemyIndex = enemyIndex;

		//set x on spawn point
		Vector3 temp = new Vector3 (spawnPoints [spawnPointIndex].position.x, enemyTransforms[enemyIndex].position.y, 0);
		enemyTransforms [enemyIndex].position = temp;

		SpriteRenderer enemyRenderer = enemyTransforms [enemyIndex].gameObject.GetComponent<SpriteRenderer>();
		//flip enemy if neccesary
		if (spawnPointIndex == 0) {
			if (enemyRenderer.flipX)
				enemyRenderer.flipX = false;
		} else {
			if (!enemyRenderer.flipX)
				enemyRenderer.flipX = true;
		}

		// The enemy walks to the other spawn point, flips on arrival, then walks back and stays
		// there until the next spawn moves it.
		int anotherIndex = spawnPointIndex == 0 ? 1 : 0;
		enemyTransforms [enemyIndex].DOMoveX (spawnPoints [anotherIndex].position.x, enemyWalkSpeed).SetEase (Ease.Linear).OnComplete (delegate {
			enemyRenderer.flipX = !enemyRenderer.flipX;
			enemyTransforms [enemyIndex].DOMoveX (spawnPoints [spawnPointIndex].position.x, enemyWalkSpeed).SetEase (Ease.Linear);
		});
	}

	void Update () {
		if (isEnd)
			return;
		
		if (!canClick)
			return;
		
		if (Input.GetMouseButtonDown (0)) {
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = 0;
			RaycastHit2D hitPoint;
			//is hiding
			if (isHiding == true) {
				canClick = false;
				isHiding = false;
				playerAnimator.Play("jumping_front_felina", 0);
				
				Vector3 temp = new Vector3(playerTransform.position.x, playerOriginalY, 0);
				Invoke("ChangeSortinglayerTo2", 0.2f);
				playerTransform.DOJump(temp, 4, 1, 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate {
					playerAnimator.Play ("staying_side_felina", 0);
					canClick = true;
				});
			}else{				
				// The ray is cast along Z from the click point, so it hits whatever 2D collider
				// lies under the cursor.
				hitPoint = Physics2D.Raycast(mousePos, Vector3.forward, Mathf.Infinity);
				if(hitPoint.collider != null){
					if(hitPoint.collider.tag=="fluture"){
						
						// In range, the catch happens at once; otherwise the butterfly is
						// remembered and the player walks to its X.
						if(Vector2.Distance(hitPoint.collider.transform.position,playerTransform.position) <= rangeToCatchNutterfly){
							canClick = false;
							CatchButterfly(hitPoint.collider.transform);
							return;
						}
						butterflyToCatch = hitPoint.collider.transform;
						MovePlayer(hitPoint.collider.transform.position);
						
					}else if(hitPoint.collider.tag == "hidingPlace"){
						if (isHiding)
							return;
						isHiding = true;
						canClick = false;
						playerTransform.DOKill();
						playerAnimator.Play("jumping_back_felina", 0);
						
						// flipX true means the player faces +X, the same convention MovePlayer and
						// CatchButterfly use.
						if (hitPoint.collider.transform.position.x > playerTransform.position.x) {
							if (!playerRenderer.flipX)
								playerRenderer.flipX = true;
						} else {
							if (playerRenderer.flipX)
								playerRenderer.flipX = false;
						}
						// The switch back to the rear layer comes 0.3 s into the jump, so the
						// player ends up behind the bush.
						Invoke("ChangeSortinglayerTo1", 0.3f);
						playerTransform.DOJump(hitPoint.collider.transform.position, 3, 1, 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate {
							playerAnimator.Play ("staying_front_felina", 0);
							playerRenderer.flipX=false;
							canClick = true;
						});
					}

				}else{
					MovePlayer(mousePos);
				}
			}
		}
	}

	/// <summary>
	/// Counts the catch and advances the bar. It parents the butterfly to the player, then shrinks
	/// and moves it to an offset on the side the player faces, destroying it after 0.255 s. Input
	/// reopens after 1 s through CanClick.
	/// </summary>
	void CatchButterfly(Transform butterflyTransform){
		playerTransform.DOKill ();
		sManager.Play (goodFXClip);
		if (butterflyTransform.position.x > playerTransform.position.x) {
			if (!playerRenderer.flipX)
				playerRenderer.flipX = true;

		} else {
			if (playerRenderer.flipX)
				playerRenderer.flipX = false;
		}
		
		butterflyCatched++;
		proggressBarButterfly.position = new Vector3(proggressBarButterfly.position.x + proggresBarIncreaseRate, proggressBarButterfly.position.y, 0);
		
		butterflyTransform.DOKill ();
		// Parenting makes the local move below relative to the player, so the butterfly follows
		// the player during the tween.
		butterflyTransform.parent = playerTransform;
		
		SpriteRenderer butterflyRenderer = butterflyTransform.gameObject.GetComponent<SpriteRenderer> ();
		Vector3 butterflyTransformPosition;
		if (playerRenderer.flipX) {
			butterflyTransformPosition = new Vector3 (0.8122f, 3.803f, 0);
			if (!butterflyRenderer.flipX)
				butterflyRenderer.flipX = true;
				
		} else {
			butterflyTransformPosition = new Vector3 (-0.8122f, 3.803f, 0);
			if (butterflyRenderer.flipX)
				butterflyRenderer.flipX = false;
		}
		
		butterflyTransform.DOScale (Vector3.one * 0.365f, 0.255f).SetEase (Ease.Linear);
		butterflyTransform.DOLocalMove (butterflyTransformPosition, 0.255f, false).SetEase (Ease.Linear).OnComplete(delegate {
			Destroy(butterflyTransform.gameObject);	
		});
		
		playerAnimator.Play ("catching_felina", 0);
		
		Invoke ("CanClick", 1);
		
		// CancelInvoke here also cancels the CanClick just scheduled, so input stays closed.
		// die(GOOD) waits until the particle effect reports it is done.
		if (butterflyCatched >= butterflyNeededToWin) {
			isEnd = true;
			CancelInvoke();
			Debug.Log("END GAME GOOD");
			Instantiate (goodEffectPrefab, new Vector3(playerTransform.position.x, -2 , 0), Quaternion.identity).ParticleSystemDone += GoodEffectDone;
			return;
		}
	}

	void CanClick () {
		canClick = true;
	}
	
	void ChangeSortinglayerTo2 () {
		playerRenderer.sortingLayerName = "foreground2";
	}
	
	void ChangeSortinglayerTo1 () {
		playerRenderer.sortingLayerName = "foreground1";
	}
	
	void GoodEffectDone(ParticleSystemEvent target){
		die (GOOD);
	}

	void MovePlayer(Vector3 moveToPos){
		playerTransform.DOKill();
		// The walk time scales with the distance along X, the only axis the cat walks, so it walks
		// at a constant speed.
		float time = timeCalc.calcTime (new Vector3 (moveToPos.x, playerTransform.position.y, playerTransform.position.z), playerTransform.position);
		
		if (moveToPos.x > playerTransform.position.x) {
			if (!playerRenderer.flipX)
				playerRenderer.flipX = true;
		} else {
			if (playerRenderer.flipX)
				playerRenderer.flipX = false;
		}
		
		// On arrival, a pending butterfly is caught only if it is still within range; it is
		// cleared either way.
		playerTransform.DOMoveX (moveToPos.x, time, false).SetEase (Ease.Linear).OnComplete(delegate {
			playerAnimator.Play ("staying_side_felina", 0);
			if(butterflyToCatch != null){
				if (Vector2.Distance (butterflyToCatch.position, playerTransform.position) <= rangeToCatchNutterfly) {
					canClick = false;
					CatchButterfly (butterflyToCatch);
				}
				butterflyToCatch = null;
			}
		});
		
		playerAnimator.Play ("walking_felina", 0);
	}
}
