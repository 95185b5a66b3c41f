/*
 * Holds a hint as a difficulty digit plus a list of moves, and converts between that list and a
 * compact string. Each move takes four characters there: a two-digit id, a direction digit and a
 * move-count digit. MovesHistory is the record for one move, and stringOfMoves never includes the
 * difficulty digit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hints
{

	public int levelDifficulty;
	public List<MovesHistory> moves = new List<MovesHistory>();
	public string stringOfMoves = string.Empty;

	public Hints()
	{
		levelDifficulty = -1;
		moves.Clear();
	}

	public Hints(int levelDifficulty)
	{
		this.levelDifficulty = levelDifficulty;
		moves.Clear();
	}

	public Hints(int levelDifficulty, List<MovesHistory> moves)
	{
		this.levelDifficulty = levelDifficulty;
		this.moves = moves;
		stringOfMoves = string.Empty;
		foreach(MovesHistory oneMove in moves)
		{
			// Format "00" pads the id so every move stays four characters wide; the parser reads
			// direction and count as one digit each.
			stringOfMoves += oneMove.id.ToString("00");
			stringOfMoves += oneMove.direction.ToString();
			stringOfMoves += oneMove.numberOfMoves.ToString();
		}
	}

	public Hints(string hintString)
	{
		// Character 0 is the difficulty and moves start at index 1. For example, "20523" gives
		// difficulty 2 and one move with id 5, direction 2 and count 3.
		levelDifficulty = hintString[0] - '0';
		stringOfMoves = string.Empty;
		if (hintString.Length >= 5)
		{
			// Groups are read at indices 1, 5, 9 and so on. A string shorter than five characters
			// holds no full move, so the list stays empty.
			for (int i = 1; i < hintString.Length - 1; i += 4)
			{
				moves.Add(new MovesHistory((hintString[i] - '0') * 10 + (hintString[i + 1] - '0'), hintString[i + 2] - '0', hintString[i + 3] - '0'));
				stringOfMoves += hintString[i].ToString() + hintString[i + 1].ToString() + hintString[i + 2].ToString() + hintString[i + 3].ToString();
			}
		}
	}

	/// <summary>
	/// Rebuilds stringOfMoves from the current moves list in the same four-character format; call
	/// it after changing moves so the string matches.
	/// </summary>
	public void CreateHintString()
	{
		stringOfMoves = string.Empty;
		foreach (MovesHistory oneMove in moves)
		{
			stringOfMoves += oneMove.id.ToString("00");
			stringOfMoves += oneMove.direction.ToString();
			stringOfMoves += oneMove.numberOfMoves.ToString();
		}
	}
}

public class MovesHistory
{
	public int id;
	public int direction;
	public int numberOfMoves;

	public MovesHistory()
	{
		id = -1;
		direction = -1;
		numberOfMoves = -1;
	}

	public MovesHistory(int id, int direction, int numberOfMoves)
	{
		this.id = id;
		this.direction = direction;
		this.numberOfMoves = numberOfMoves;
	}

}
