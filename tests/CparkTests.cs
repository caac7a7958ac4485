/*
 * Checks the cpark solver and board generator on board strings like "{6x6:pos-axis-length,...}",
 * where pos counts cells row by row from the top left, axis 0 is horizontal and piece 0 is the
 * two-cell ice cream. StartSearch returns the shortest solution as a queue of boards, one per
 * move, each naming the moved car and its signed move, or null when there is none.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using cpark;
using Xunit;

public class CparkTests
{
	// Ice cream at cells 13-14 of row 2; vertical threes at 3-9-15 and 16-22-28 block it, and each
	// has one way out of the row: down 3 and down 1.
	const string sBoard = "{6x6:13-0-2,3-1-3,16-1-3}";

	[Fact]
	public void ShortestSolutionListsEachMoveInOrder()
	{
		Queue<park> q = parkSpaceLogic.StartSearch(new park(sBoard));
		// Car 1 goes down 3 and car 2 down 1 to clear cells 15 and 16, then the ice cream moves 3,
		// from 13 to 16.
		Assert.Equal(new[] { (1, 3), (2, 1), (0, 3) }, q.Select(p => (p.car, p.move)).ToArray());
		park last = q.Last();
		Assert.Equal(0, last.car);
		// 16 is row 2, column 4, so the ice cream's two cells end against the right edge.
		Assert.Equal(16, last.pos[0]);
	}

	[Fact]
	public void BoardWithNoWayOutGivesNull()
	{
		// A horizontal piece in the ice cream's row, right of it, can never leave that row.
		Assert.Null(parkSpaceLogic.StartSearch(new park("{6x6:12-0-2,15-0-3}")));
	}

	[Fact]
	public void SinglePieceWithoutClosingBraceIsRead()
	{
		// Without the closing brace the string still gives one piece, and the search finds one
		// move of 3.
		park p = new park("{6x6:13-0-2");
		Assert.Single(p.pos);
		Queue<park> q = parkSpaceLogic.StartSearch(p);
		Assert.Single(q);
		Assert.Equal(3, q.Peek().move);
	}

	[Fact]
	public void GeneratedBoardsAreLegal()
	{
		for (int n = 0; n < 200; n++)
		{
			park p = parkLogic.generatePark(6, 6, 9, 50);
			if (p == null) continue;
			// The ice cream must be horizontal, two cells long, in row 2, and not already at the
			// edge (column at most 3).
			Assert.True(p.alignment[0] == 0 && p.length[0] == 2 && p.pos[0] / 6 == 2 && p.pos[0] % 6 + 2 < 6);
			bool[] abUsed = new bool[36];
			for (int i = 0; i < p.count; i++)
				for (int k = 0; k < p.length[i]; k++)
				{
					// Each cell a piece covers must lie on the board and be covered only once.
					int iCol = p.pos[i] % 6 + (p.alignment[i] == 0 ? k : 0), iRow = p.pos[i] / 6 + (p.alignment[i] == 1 ? k : 0);
					Assert.True(iCol < 6 && iRow < 6);
					Assert.False(abUsed[iRow * 6 + iCol]);
					abUsed[iRow * 6 + iCol] = true;
				}
		}
	}

	[Fact]
	public void EveryShippedLevelSolvesFromItsIceCream()
	{
		string[] asFile = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources", "map"), "*.xml", SearchOption.AllDirectories);
		Assert.Equal(17, asFile.Length);
		foreach (string f in asFile)
		{
			XElement[] blocks = XDocument.Load(f).Root.Elements("block").ToArray();
			// Each map's first block must be the ice cream, and its solution must take at least
			// three moves.
			Assert.Equal(("0", "2"), ((string)blocks[0].Attribute("alignment"), (string)blocks[0].Attribute("length")));
			string s = "{6x6:" + string.Join(",", blocks.Select(b => b.Attribute("pos").Value + "-" + b.Attribute("alignment").Value + "-" + b.Attribute("length").Value)) + "}";
			Queue<park> q = parkSpaceLogic.StartSearch(new park(s));
			Assert.True(q != null && q.Count >= 3, f);
		}
	}
}
