/*
 * Describes a square puzzle board as a 2D grid, a flat array and a digit string, with a difficulty
 * and the move target for three stars. The string constructor parses a difficulty digit, a
 * two-digit move target, then one digit per cell.
 */
using UnityEngine;

public class Level
{

	public int levelDifficulty;
	public int sizeOfTheLevel;
	public int movesForThreeStars;
	public int[,] gameBlocks;
	public int[] arrayOfGameBlocks;
	public string stringOfGameBlocks = string.Empty;

	public Level(int[,] gameBlocks, int movesForThreeStars, int levelDifficulty)
	{
		this.gameBlocks = gameBlocks;
		this.levelDifficulty = levelDifficulty;
		this.movesForThreeStars = movesForThreeStars;
		// Side length is the square root of the cell count, so 25 cells give 5; it is only
		// meaningful for a square grid.
		sizeOfTheLevel = Mathf.RoundToInt(Mathf.Sqrt(gameBlocks.Length));
		int count = 0;
		arrayOfGameBlocks = new int[gameBlocks.Length];
		stringOfGameBlocks = string.Empty;
		// Cells are flattened row by row from the highest j down to 0, with i ascending, so entry
		// 0 is gameBlocks[0, size-1]. The string constructor fills in the same order.
		for (int j = gameBlocks.GetLength(1) - 1; j >= 0; j--)
		{
			for (int i = 0; i < gameBlocks.GetLength(0); i++)
			{
				arrayOfGameBlocks[count] = gameBlocks[i, j];
				stringOfGameBlocks += gameBlocks[i, j].ToString();
				count++;
			}
		}
	}

	public Level(string levelString)
	{
		// An empty string leaves the numbers at zero and both arrays null.
		if (levelString == string.Empty)
		{
			return;
		}

		levelDifficulty = levelString[0] - '0';
		// For example, "312" followed by 9 digits gives difficulty 3, a target of 12 and a 3x3
		// board.
		movesForThreeStars = (levelString[1] - '0') * 10 + (levelString[2] - '0');
		sizeOfTheLevel = Mathf.RoundToInt(Mathf.Sqrt(levelString.Length - 3));
		arrayOfGameBlocks = new int[levelString.Length - 3];
		gameBlocks = new int[sizeOfTheLevel, sizeOfTheLevel];
		int count = 0;
		for (int j = gameBlocks.GetLength(1) - 1; j >= 0; j--)
		{
			for (int i = 0; i < gameBlocks.GetLength(0); i++)
			{
				stringOfGameBlocks += levelString[count + 3];
				arrayOfGameBlocks[count] = levelString[count + 3] - '0';
				gameBlocks[i, j] = levelString[count + 3] - '0';
				count++;
			}
		}
	}

	public Level(int levelDifficulty)
	{
		this.levelDifficulty = levelDifficulty;
		sizeOfTheLevel = 0;
		movesForThreeStars = 0;
		arrayOfGameBlocks = null;
		gameBlocks = null;
		stringOfGameBlocks = string.Empty;
	}

}
