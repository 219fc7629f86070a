/*
 * Runs the dice cup. A cup rotation announces a round start, then two dice are spawned and pushed
 * from startPoint. LateUpdate polls the dice until both report a nonzero face, scores the pair
 * with GetRezult and broadcasts a win, loss or none event with sounds. State moves between the
 * coroutines and LateUpdate only through flags: rotateCap sets shootDiceFlag, LateUpdate turns
 * that into shootDice plus strikeFlag, and settled dice set checkRezFlag. On a none result the
 * turn passes to the other player, and while playerNumber is 1 LateUpdate starts the cup on its
 * own.
 */
using System.Collections;
using UnityEngine;

public class Gamecap : MonoBehaviour
{
	public Transform startPoint;
	public Diceside diceSource;
	public float startSpeed;
	public Transform _pasPoint;
	private Transform _transform;
	private Vector3 _startPos;
	private Diceside diceOne;
	private Diceside diceTwo;
	/// <summary>
	/// Face value of each die, where 0 means not yet read. The first nonzero value latches until
	/// DiceOff clears it.
	/// </summary>
	private int rez1;
	private int rez2;
	private bool stayDiceOne;
	private bool stayDiceTwo;
	private bool checkRezFlag;
	public bool rotateCapFlag;
	private bool shootDiceFlag;
	private bool strikeFlag;
	private byte rezultStrike;
	/// <summary>
	/// Whose turn it is, only ever 0 or 1. Player 0 waits for StartRotate, while player 1 makes
	/// LateUpdate rotate the cup automatically.
	/// </summary>
	private byte playerNumber;
	private float velocity;

	[SerializeField]
	private Animation _animation;
	[SerializeField]
	private AudioClip[] _starts;
	[SerializeField]
	private AudioClip[] _actions;
	[SerializeField]
	private AudioClip[] _goods;
	[SerializeField]
	private AudioClip[] _goodsCrowd;
	[SerializeField]
	private AudioClip[] _bads;

	#region Accessors

	public int currentPlayer
	{
		get { return playerNumber; }
	}

	#endregion

	public enum EventType
	{
		ChangePlayer
	}

	private void Awake()
	{
		_transform = transform;
		_startPos = _transform.position;
	}

	private void Start()
	{
		playerNumber = 0;
		startSpeed = 1.7f;
		rez1 = 0;
		rez2 = 0;
		rezultStrike = 0;
		rotateCapFlag = false;
		shootDiceFlag = false;
		strikeFlag = false;
		checkRezFlag = false;
		velocity = 0;
		SfxQueue.PlayClipAtPoint(_starts, transform.position);
	}

	private void ChangePlayer()
	{
		if (playerNumber > 0) playerNumber = 0;
		else playerNumber = 1;
		Messenger.Invoke(EventType.ChangePlayer, currentPlayer);
	}

	private IEnumerator ShootOneDice()
	{
		float timer = 0.0f;
		while (timer < 0.2f )
		{
			diceOne.rigidbody.AddForce(startPoint.forward * velocity, ForceMode.Force);
			Vector3 torqedir = Vector3.Cross(startPoint.forward, startPoint.right);
			diceOne.rigidbody.AddTorque(torqedir, ForceMode.Force);
			timer += Time.deltaTime;
			yield return null;
		}
	}

	private IEnumerator ShootTwoDice()
	{
		float timer = 0.0f;
		while (timer < 0.2f)
		{
			Vector3 torqedir = Vector3.Cross(startPoint.right, -startPoint.forward);
			diceTwo.rigidbody.AddTorque(torqedir, ForceMode.Force);
			diceTwo.rigidbody.AddForce(startPoint.forward * velocity, ForceMode.Force);
			timer += Time.deltaTime;
			yield return null;
		}	
	}

	private IEnumerator shootDice()
	{
		// With startSpeed at 1.7 this gives a force between 0.34 and 0.68, which each shooter
		// coroutine reapplies every frame for 0.2 seconds.
		velocity = startSpeed * Random.Range(0.2f, 0.4f);
		Vector3 pos = startPoint.position;
		diceOne = Instantiate(diceSource, pos, Random.rotation) as Diceside;
		if (diceOne)
		{
			Scene.AttachToScene(diceOne.transform);
			StartCoroutine(ShootOneDice());
		}
		// The second die leaves from the same point 0.15 seconds after the first.
		yield return new WaitForSeconds(0.15f);

		diceTwo = Instantiate(diceSource, pos, Random.rotation) as Diceside;
		if (diceTwo)
		{
			Scene.AttachToScene(diceTwo.transform);
			StartCoroutine(ShootTwoDice());
		}		
	}

	public void Restart()
	{
		playerNumber = 0;
		startSpeed = 1.7f;
		rez1 = 0;
		rez2 = 0;
		rezultStrike = 0;
		rotateCapFlag = false;
		shootDiceFlag = false;
		strikeFlag = false;
		checkRezFlag = false;
		_transform.position = _startPos;
		_transform.localRotation = Quaternion.identity;
		velocity = 0;
		// Announces player 0 so listeners follow the reset turn, and StopAllCoroutines also halts
		// any pending rotation or throw.
		Messenger.Invoke(EventType.ChangePlayer, currentPlayer);
		if(diceOne!=null) Destroy(diceOne.gameObject);
		if(diceTwo != null)	Destroy(diceTwo.gameObject);
		StopAllCoroutines();
	}

	private IEnumerator rotateCap()
	{
		Messenger.Invoke(MiniGameController.EventType.MiniGameStart);
		GamecapWorld.instance.PlayCapRotate();
		_animation.Play();
		yield return new WaitForSeconds(1.0f);
		SfxQueue.PlayClipAtPoint(_actions, transform.position);
		yield return new WaitForSeconds(0.5f);
		// The next LateUpdate reads this flag and starts the throw; the cup sound stops here, 1.5
		// seconds after rotation began.
		shootDiceFlag = true;
		GamecapWorld.instance.StopCapRotate();
	}

	/// <summary>
	/// Returns 1 for 4-4, 5-5, 6-6 or a 5 with a 6, and 2 for 1-1, 2-2, 3-3 or a 1 with a 2.
	/// Anything else gives 0, so for example a 2 with a 5 gives 0.
	/// </summary>
	private byte GetRezult()
	{
		if (rez1 == rez2 && rez1 == 6)
		{
			return 1;
		}

		if (rez1 == rez2 && rez1 == 5)
		{
			return 1;
		}

		if (rez1 == rez2 && rez1 == 4)
		{
			return 1;
		}

		if (rez1 == 5 && rez2 == 6 || rez1 == 6 && rez2 == 5)
		{
			return 1;
		}

		if (rez1 == rez2 && rez1 == 1)
		{
			return 2;
		}

		if (rez1 == rez2 && rez1 == 2)
		{
			return 2;
		}

		if (rez1 == rez2 && rez1 == 3)
		{
			return 2;
		}

		if (rez1 == 1 && rez2 == 2 || rez1 == 2 && rez2 == 1)
		{
			return 2;
		}
		return 0;
	}

	private void DiceOff()
	{
		if (diceOne)
		{
			rez1 = 0;
			Destroy(diceOne.gameObject);
		}
		if (diceTwo)
		{
			rez2 = 0;
			Destroy(diceTwo.gameObject);
		}
	}

	/// <summary>
	/// Only a 0 result does more than clear the dice: it hands the turn over and clears
	/// rotateCapFlag so the next cup can start. Values 1 and 2 are returned as given, and any other
	/// value returns 3.
	/// </summary>
	private byte FinishRound(byte strikeRez)
	{
		if (strikeRez==0)
		{
			ChangePlayer();
			rotateCapFlag = false;
			DiceOff();
			return 0;
		}
		else
		{
			if (strikeRez == 1)
			{
				DiceOff();
				return 1;
			}
			else
			{
				if (strikeRez == 2)
				{
					DiceOff();
					return 2;
				}
			}
		}
		return 3;
	}

	private void LateUpdate()
	{
		if(shootDiceFlag)
		{
			shootDiceFlag = false;
			StartCoroutine(shootDice());
			strikeFlag = true;
		}
		// rotateCapFlag stays true for the whole round, so only one rotation starts per turn.
		if(playerNumber>0 && !rotateCapFlag)
		{
			rotateCapFlag = true;
			StartCoroutine(rotateCap());
		}

		if (strikeFlag)
		{
			if (diceOne)
			{
				stayDiceOne = diceOne.GetStay();
				if (stayDiceOne && rez1 == 0)
				{
					rez1 = diceOne.GetRez();
				}
 			}
			if (diceTwo)
			{
				stayDiceTwo = diceTwo.GetStay();
				if (stayDiceTwo && rez2 == 0)
				{
					rez2 = diceTwo.GetRez();
				} 

			}
			// Both dice must have latched a face before scoring, and dropping strikeFlag stops the
			// polling.
			if (rez1 > 0 && rez2 > 0)
			{
				checkRezFlag = true;
				strikeFlag = false;
			}
		}
		if (checkRezFlag)
		{
			checkRezFlag = false;
			rezultStrike = GetRezult();
			// Result 1 favours player 0 and result 2 favours player 1, so 6-6 on player 1's turn
			// is a loss. Win and loss return here and leave the dice in place until a listener
			// such as GamecapTavern calls Restart.
			if ((playerNumber == 0 && rezultStrike == 1) || (playerNumber == 1 && rezultStrike == 2))
			{
				Messenger.Invoke(MiniGameController.EventType.MiniGameWin);
				SfxQueue.PlayClipAtPoint(_goods, transform.position);
				SfxQueue.PlayClipAtPoint(_goodsCrowd, transform.position);
				return;
			}
			if ((playerNumber == 0 && rezultStrike == 2) || (playerNumber == 1 && rezultStrike == 1))
			{
				Messenger.Invoke(MiniGameController.EventType.MiniGameLose);
				SfxQueue.PlayClipAtPoint(_bads, transform.position);
				return;
			}
			if (playerNumber == 0)
			{
				SfxQueue.PlayClipAtPoint(_bads, transform.position);
				Messenger.Invoke(MiniGameController.EventType.MiniGameNone);
			}
			else
			{
				Messenger.Invoke(MiniGameController.EventType.MiniGameNone);
				SfxQueue.PlayClipAtPoint(_goods, transform.position);
			}
			// This is reached only on a 0 result, so it always passes the turn and clears the
			// dice.
			FinishRound(rezultStrike);
		}

	}

	/// <summary>
	/// Sets rotateCapFlag first so LateUpdate does not start a second rotation for the same turn.
	/// </summary>
	public void StartRotate()
	{
		rotateCapFlag = true;
		StartCoroutine(rotateCap());
	} 

}
