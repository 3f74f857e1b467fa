/*
 * Runs a number-finding game on a grid of number tiles. The first level asks for 1 through 30 in
 * order; the second asks for random numbers. Each request plays its audio clip, shows the number
 * on sNumber and, after 0.5 s, starts a needle timer. A full needle turn or a wrong tap costs a
 * life. A correct tap shrinks its tile away. canClick is opened by NumberDisplay once the grid has
 * appeared and by ResetHead one second after each tap.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Visual;
using System;
using SelbeRio.Sound;
using SelbeRio.Events;

public class Count30GameScritp : MainGameScript {

	public AudioClip[] Clips;
	public AudioClip ClickFX;
	public AudioClip GoodFX;
	public AudioClip BadFX;

	public LifeHUD lifeHud;
	public ObjectSequenceNumberDisplay[] Numbers;
	public ObjectSequenceNumberDisplay sNumber;
	public ParticleSystemCleaner StarsFX;
	public ObjectSequence PelicanHead;
	private GameObject[] NumberPad;
	public GameObject RelistenButton;
	public Transform Needle;
	private Randomizer NumberRnd;
	private int number;
	private Vector3 NumInitPosition;
	private Vector3[] NumberIntiPositions;

	public int SearchedNumber = 0;

	public int levelIndex = 0;

	private int lastTargetIndex = -1;
	public float timerRotTime;

	public bool canClick = false;
	private bool firstHasComplete = false;
	private bool secondLevel = false;
	private int secondIndex = 0;
	private SoundManager sManager;
	private SoundClip ClickFXClip,GoodFXClip,BadFXClip;
	private SoundClip[] ClipsFX;

	//init gameobjects and items
	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		ClickFXClip = sManager.addSound (ClickFX, "SFX");
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		ClipsFX = new SoundClip[Clips.Length];

		for (int i = 0; i < Clips.Length; i++) {
			ClipsFX [i] = sManager.addSound (Clips [i], "SFX");
		}
		// Single-digit numbers move the second digit to zero, so each tile's original offset is
		// saved here and restored by SetGrid.
		NumberIntiPositions = new Vector3 [Numbers.Length];
		for (int i = 0; i < NumberIntiPositions.Length; i++) {
			NumberIntiPositions [i] = Numbers [i].numbers [1].transform.localPosition;
		}
		NumberRnd = new Randomizer (1, 30, true);
		NumberPad = new GameObject[Numbers.Length];
		for(int i=0;i<Numbers.Length;i++){
			NumberPad [i] = Numbers [i].gameObject;
		}

		foreach (GameObject go in NumberPad) {
			go.GetOrAddComponent<MouseEventSystem> ().MouseEvent += DoNumberClick;
		}
		RelistenButton.GetOrAddComponent<MouseEventSystem> ().MouseEvent += DoRelisten;

		NumInitPosition = sNumber.numbers [1].transform.localPosition;
		SetGrid ();
	}

	void DoRelisten (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.POINTER_DOWN) {
			// Clips are indexed by number minus one, so number 1 plays clip 0; this needs
			// SearchedNumber of at least 1.
			if (canClick && !sManager.IsPlaying (ClipsFX [SearchedNumber - 1])) {
				sManager.Play (ClipsFX [SearchedNumber - 1]);
			}
		}
	}

	/// <summary>
	/// Re-enables every tile, restores digit positions and deals new random numbers. It then
	/// animates the grid in and requests the first number; both the start and the level change come
	/// through here.
	/// </summary>
	void SetGrid(){
	
		for(int i=0;i<Numbers.Length;i++){
			
			Numbers[i].GetComponent<BoxCollider2D>().enabled = true;
			Numbers[i].numbers [1].transform.localPosition = NumberIntiPositions [i];

			number = NumberRnd.getRandom (false);
			Numbers [i].setNumber (number);

			if(number < 10)
				Numbers[i].numbers[1].transform.localPosition = Vector3.zero;

		}

		StartCoroutine (NumberDisplay ());
		GetNumber ();
	}

	int GetNumber(){
		if (secondLevel) {
			// In the second level this counts requests, including the one SetGrid makes, so the
			// 30th correct answer there ends the game.
			secondIndex++; 
		}
		// In the first level SearchedNumber counts up from 0, giving 1, 2, 3 and so on; in the
		// second level sNumber is hidden instantly, so only the audio tells the number.
		if (levelIndex == 0) {
			SearchedNumber++;
		} else {
			SearchedNumber = NumberRnd.getRandom (false);
			sNumber.transform.DOScale (0, 0);
		}
		sManager.Play(ClipsFX[(SearchedNumber-1)]);
		sNumber.setNumber (SearchedNumber);
		if(SearchedNumber < 10)
			sNumber.numbers[1].transform.localPosition = Vector3.zero;
		else
			sNumber.numbers [1].transform.localPosition = NumInitPosition;

		Invoke ("TimerGO", 0.5f);

		return (SearchedNumber);
	}

	IEnumerator NumberDisplay(){

		yield return new WaitForSeconds (0.2f);

		for (int i = 0; i < Numbers.Length; i++) {

			Numbers [i].transform.DOScale (1f, 0.5f).SetEase (Ease.InBack);
			yield return new WaitForSeconds(0.01f);
		}

		yield return new WaitForSeconds (0.2f);
		canClick = true;

	}

	void TimerGO(){
		// One full clockwise turn of the needle takes timerRotTime seconds.
		Needle.transform.DORotate (new Vector3(0,0,-360), timerRotTime, RotateMode.FastBeyond360).SetEase (Ease.Linear).OnComplete(delegate() {
			if(lifeHud.decreaseLifes() <= 0){
				canClick = false;
				Debug.Log ("END GAME BAD!");
				DOTween.KillAll ();
				die (BAD);
			}else{
				Debug.Log("Bad, you did not find the number!....Reset!");
				sManager.Play(BadFXClip);
				Needle.transform.rotation = Quaternion.Euler(0,0,0);
				PelicanHead.setCurrentChildIndex(2);
				StartCoroutine(ResetHead());
				// The timer restarts from zero after each timeout until lives run out.
				TimerGO();
			}
		});
	}

	void DoNumberClick (GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.POINTER_DOWN && canClick){
			int targetIndex = Array.IndexOf(NumberPad, target);
			sManager.Play(ClickFXClip);
			//DISABLE GOING BACK
			if(targetIndex == lastTargetIndex){
				return;
			}
			int tappedNumber = Numbers[targetIndex].currentNumber;
			canClick = false;
			if(tappedNumber == SearchedNumber){
				Debug.Log("Good!");
				NumberPad[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
				Needle.transform.rotation = Quaternion.Euler(0,0,0);
				Needle.DOKill();
				PelicanHead.setCurrentChildIndex(1);
				NumberPad[targetIndex].transform.DOScale(0f, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate() {
					sManager.Play(GoodFXClip);
					Instantiate(StarsFX, target.transform.position, Quaternion.identity);
					
					// After 30 in the first level, GetNumber is skipped because SetGrid requests
					// the next number itself 0.5 s later.
					if (SearchedNumber >= 30 && !firstHasComplete) {
						firstHasComplete = true;
						levelIndex++;
						SearchedNumber = 0;
						lastTargetIndex = -1;
						Needle.DOKill();
						Needle.transform.rotation = Quaternion.Euler(0,0,0);
						Debug.Log("Good, first level end!...load next level!");
						secondLevel = true;
						Invoke ("SetGrid", 0.5f);
						return; 
					}else if(secondIndex >= 30){
						canClick = false;
						Invoke("DoEndGame",1f);
						return;
					}
					
					GetNumber();
				});
			}else {
				sManager.Play(BadFXClip);
				PelicanHead.setCurrentChildIndex(2);
				Debug.Log("Bad!");
				if(lifeHud.decreaseLifes() <= 0){
					Debug.Log("END GAME BAD!");
					DOTween.KillAll ();
					die (BAD);
					return;
				}
			}
			// Wrong taps also record the tile, so the same wrong tile cannot be tapped twice in a
			// row.
			lastTargetIndex = targetIndex;
			StartCoroutine(ResetHead());
		}
	}

	/// <summary>
	/// Restores the neutral head and reopens input one second after any tap or timeout.
	/// </summary>
	IEnumerator ResetHead(){
		yield return new WaitForSeconds (1f);
		PelicanHead.setCurrentChildIndex(0);
		canClick = true;
	}

	void DoEndGame ()
	{
		canClick = false;
		Debug.Log("END GAME GOOD!");
		die (GOOD);
	}
}
