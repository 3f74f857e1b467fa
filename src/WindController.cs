/*
 * Runs a repeated placement round in which a random map is picked and the player selects a wind,
 * then clicks a spot in the play area to make it jump there. Pressing the check button scores the
 * round: each wind with no map point within distance raises a progress bar, and a stars effect
 * plays. When the stars finish, the game ends after ToAsk rounds or once the bar reaches 0.99.
 * Otherwise the winds return to their start positions and a new map loads. canClick gates all
 * clicks, and wasClicked with targetIndex holds the current selection.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

public class WindController : MainGameScript
{
	public AudioClip ClickFX;
	public AudioClip GoodFX;

	public GameObject[] Winds;
	public GameObject BlackGB;
	public ParticleSystemCleaner StarsFX;
	public GameObject Border;
	public ObjectSequence MapSequence;
	public ObjectSequence PointsSequence;

	private SoundManager sManager;
	private SoundClip ClickFXClip;
	private SoundClip GoodFXClip;

	private Randomizer MapRandom;

	public int mapIndex;
	public GameObject WindEffect;
	public GameObject CheckButton;
	public bool canClick = true;

	/// <summary>
	/// Target points of the current map, rebuilt in DoStart from the children of the selected
	/// PointsSequence child.
	/// </summary>
	private Transform[] Points;
	public Transform barr;
	public float moveIndex;
	private int targetIndex;

	private bool wasClicked;

	private Vector3[] WindsStartPositions;
	private Vector3 mPosition;
	public float distance;
	/// <summary>
	/// Set the first time the bar reaches full scale, so Update calls GetResult from there only
	/// once.
	/// </summary>
	private bool stop;

	private List<int> ZeroWindsCollected = new List<int>();

	[ReadOnly]
	public int Asked;

	public int ToAsk;
	private float scaleIndex;

	private GameObject ThisBorder;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		ClickFXClip = sManager.addSound(ClickFX, "SFX");
		GoodFXClip = sManager.addSound(GoodFX, "SFX");

		MapRandom = new Randomizer(0, 3, true);

		// Start positions let DoCheck tell which winds were moved and let DoEnd send them back.
		WindsStartPositions = new Vector3[Winds.Length];
		for (var i = 0; i < Winds.Length; i++)
		{
			WindsStartPositions[i] = Winds[i].transform.position;
		}

		foreach (var wind in Winds)
		{
			wind.GetOrAddComponent<MouseEventSystem>().MouseEvent += WindEventSystem;
		}

		CheckButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;

		DoStart();
	}

	private void DoStart()
	{
		BlackGB.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
		mapIndex = MapRandom.getRandom();
		MapSequence.setCurrentChildIndex(mapIndex);
		PointsSequence.setCurrentChildIndex(mapIndex);
		Points = new Transform[PointsSequence.CurrentChild.transform.childCount];
		for (var i = 0; i < PointsSequence.CurrentChild.transform.childCount; i++)
		{
			Points[i] = PointsSequence.CurrentChild.transform.GetChild(i);
		}

		canClick = true;
	}

	private void DoCheck(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.PointerClick && canClick)
		{
			sManager.Play(ClickFXClip);
			// Checking is allowed only after the first three winds have all left their start
			// positions.
			if (Winds[0].transform.position != WindsStartPositions[0]
				&& Winds[1].transform.position != WindsStartPositions[1]
				&& Winds[2].transform.position != WindsStartPositions[2])
			{
				canClick = false;
				Destroy(ThisBorder);
				wasClicked = false;
				CheckPositions();
			}
		}
	}

	private void WindEventSystem(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.PointerClick && canClick)
		{
			// The clicked wind's index is kept for CastRay, which moves that wind on the next
			// press in the play area.
			targetIndex = Array.IndexOf(Winds, target);
			sManager.Play(ClickFXClip);
			var targetPosition = new Vector3(target.transform.position.x, target.transform.position.y + moveIndex, 0);
			// A border is placed only when none exists; it is destroyed when the wind jumps or the
			// check starts.
			if (ThisBorder == null)
			{
				ThisBorder = Instantiate(Border, targetPosition, Quaternion.identity);
			}

			wasClicked = true;
		}
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
			CastRay();

		// Bars that grow to 1 or more are handled here, because the tween's completion only reacts
		// below 0.99.
		if (barr.transform.localScale.x >= 1 && !stop)
		{
			barr.transform.DOKill();
			stop = true;
			GetResult();
		}
	}

	private void CastRay()
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		var hit = Physics2D.Raycast(ray.origin, ray.direction);

		if (hit && hit.collider.gameObject.tag == "wall")
		{
			return;
		}

		mPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mPosition.z = 0;

		// Only spots with y at most 4 and x below 6.5 are accepted, and input stays blocked until
		// the 0.5-second jump lands.
		if (mPosition.y <= 4 && mPosition.x < 6.5)
		{
			if (wasClicked)
			{
				Destroy(ThisBorder);
				canClick = false;
				wasClicked = false;
				sManager.Play(ClickFXClip);
				Winds[targetIndex].transform.DOJump(mPosition, 2.5f, 1, 0.5f).OnComplete(delegate { canClick = true; });
			}
		}
	}

	private void CheckPositions()
	{
		for (var i = 0; i < Winds.Length; i++)
		{
			Winds[i].transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPlay();
		}

		WindEffect.SetActive(true);
		GetPercentageOfEachWind();
	}

	private void GetPercentageOfEachWind()
	{
		ZeroWindsCollected.Clear();
		var Percentage = 0;
		float distanceFromPoint = 0;
		for (var i = 0; i < Winds.Length; i++)
		{
			for (var j = 0; j < Points.Length; j++)
			{
				distanceFromPoint = Vector3.Distance(Winds[i].transform.position, Points[j].transform.position);
				if (distanceFromPoint <= distance && distanceFromPoint >= 0)
				{
					ZeroWindsCollected.Add(i);
				}
			}
		}

		for (var i = 0; i < Winds.Length; i++)
		{
			// Each wind with no point within distance adds 50 to its own percentage, and those
			// values are summed; with percentages reset to 0 and two such winds, Percentage is
			// 100.
			if (!ZeroWindsCollected.Contains(i))
			{
				var calculator = Winds[i].GetComponent<WindsPercentageCalculator>();
				calculator.percentage += 50;
				Percentage += calculator.percentage;
			}
		}

		Debug.Log(Percentage);
		SetScalingBarValue(Percentage);
	}

	private void SetScalingBarValue(int thisPercent)
	{
		// The first round sets scaleIndex from the total and later rounds add to it; for example,
		// 100 then 50 gives 0.4 + 0.2 = 0.6. A total with no matching case leaves scaleIndex
		// unchanged.
		switch (thisPercent)
		{
			case 25:
				if (Asked >= 1)
				{
					scaleIndex += 0.1f;
				}
				else
				{
					scaleIndex = 0.1f;
				}

				break;
			case 50:
				if (Asked >= 1)
				{
					scaleIndex += 0.2f;
				}
				else
				{
					scaleIndex = 0.2f;
				}

				break;
			case 75:
				if (Asked >= 1)
				{
					scaleIndex += 0.3f;
				}
				else
				{
					scaleIndex = 0.3f;
				}

				break;
			case 100:
				if (Asked >= 1)
				{
					scaleIndex += 0.4f;
				}
				else
				{
					scaleIndex = 0.4f;
				}

				break;
			case 125:
				if (Asked >= 1)
				{
					scaleIndex += 0.5f;
				}
				else
				{
					scaleIndex = 0.5f;
				}

				break;
			case 150:
				if (Asked >= 1)
				{
					scaleIndex += 0.5f;
				}
				else
				{
					scaleIndex = 0.5f;
				}

				break;
		}

		// After a 1-second delay the bar tweens over 6 seconds; ending below 0.99 calls GetResult
		// here.
		barr.transform.DOScaleX(scaleIndex, 6).SetDelay(1).OnComplete(delegate
		{
			if (barr.transform.localScale.x < 0.99f)
			{
				GetResult();
			}
		});
	}

	private void GetResult()
	{
		sManager.Play(GoodFXClip);
		var starsfx = Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
		starsfx.ParticleSystemDone += DoEnd;
	}

	private void DoEnd(ParticleSystemEvent target)
	{
		Asked += 1;
		// The game ends after ToAsk rounds, or earlier once the bar is at 0.99.
		if (Asked >= ToAsk || CheckBarrIndex())
		{
			Debug.Log("END GAME!");
			canClick = false;
			Invoke("DoEndGame", 0.5f);
		}
		else
		{
			Debug.Log("Good!...Load next level!");
			// Winds go back, their animations pause and their percentages reset before the next
			// map loads under the black cover.
			for (var i = 0; i < Winds.Length; i++)
			{
				Winds[i].transform.DOMove(WindsStartPositions[i], 0.3f);
				Winds[i].transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPause();
				Winds[i].GetComponent<WindsPercentageCalculator>().percentage = 0;
			}

			wasClicked = false;
			canClick = true;
			WindEffect.SetActive(false);
			BlackGB.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
			Invoke("DoStart", 1f);
		}
	}

	private bool CheckBarrIndex()
	{
		return barr.transform.localScale.x >= 0.99f;
	}

	private void DoEndGame()
	{
		DOTween.KillAll();
		if (barr.transform.localScale.x < 0.99f)
		{
			Debug.Log("EDN GAME BAD!");
			die(BAD);
		}
		else
		{
			Debug.Log("END GAME GOOD!");
			die(GOOD);
		}
	}
}
