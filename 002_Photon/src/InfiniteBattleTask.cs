/*
 * The endless battle: while it can play, a wave of enemy ships from the catalogue comes each time
 * the last is sunk, one ship and one level more each wave, and every sunk ship scores its level.
 * It fails as a sea battle does; how a bot ship sails and where scores go is the kind's part.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InfiniteBattleTask : StandartSailTask
{
	[SerializeField] private string _party = "Pirates";

	private readonly List<Ship> _wave = new List<Ship>();
	private int _waves;
	private bool _started;

	public override void StartTask()
	{
		_wave.Clear();
		_waves = 0;
		_started = true;
	}

	public override void FinishTask()
	{
		_started = false;
	}

	protected virtual bool CanPlay()
	{
		return true;
	}

	protected abstract Ship CreateBotShip(ShipInfo shipInfo, int level, string party, Transform root);

	protected abstract void AddScores(int scores);

	private void Update()
	{
		if (!_started || !CanPlay())
			return;
		foreach (Ship sunk in _wave.Where(s => !s.GetComponent<Life>().isAlive).ToArray())
		{
			_wave.Remove(sunk);
			AddScores(sunk.GetComponent<ShipSkills>().shipLevel);
		}
		if (_wave.Count > 0)
			return;
		var ships = Assets.GetItems<ShipInfo>().ToArray();
		for (++_waves; _wave.Count < _waves; )
		{
			_wave.Add(CreateBotShip(ships.RandomItem(), _waves, _party, transform));
		}
	}
}
