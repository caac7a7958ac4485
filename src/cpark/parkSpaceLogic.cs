using System.Collections.Generic;

namespace cpark {

	/// <summary>
	/// Breadth-first search over the boards reachable by sliding one piece any number of free cells.
	/// </summary>
	public class parkSpaceLogic {

		/// <summary>
		/// Returns the states of a shortest solution in order, one per move, the last bringing piece
		/// 0 to the right edge; empty when it is there already, null when there is no way out.
		/// </summary>
		public static Queue<park> StartSearch(park p) {
			int iW = p.width;
			int[] aiFixed = new int[p.count];
			int[] aiStart = new int[p.count];

			// A horizontal piece keeps its row and slides along its column, a vertical one the other
			// way round; each state packs the sliding coordinates, four bits a piece.
			for (int i = 0; i < p.count; i++) {
				aiFixed[i] = p.alignment[i] == 0 ? p.pos[i] / iW : p.pos[i] % iW;
				aiStart[i] = p.alignment[i] == 0 ? p.pos[i] % iW : p.pos[i] / iW;
			}

			ulong uStart = pack(aiStart);
			Dictionary<ulong, ulong> dicFrom = new Dictionary<ulong, ulong>();
			Dictionary<ulong, int[]> dicMove = new Dictionary<ulong, int[]>();
			Queue<ulong> qOpen = new Queue<ulong>();
			dicFrom[uStart] = uStart;
			qOpen.Enqueue(uStart);

			while (qOpen.Count > 0) {
				ulong uCur = qOpen.Dequeue();
				int[] aiVar = unpack(uCur, p.count);

				if (aiVar[0] + p.length[0] == iW)
					return buildPath(p, aiFixed, uStart, uCur, dicFrom, dicMove);

				bool[] abUsed = new bool[iW * p.height];
				for (int i = 0; i < p.count; i++)
					for (int k = 0; k < p.length[i]; k++)
						abUsed[cell(p, aiFixed, i, aiVar[i] + k)] = true;

				for (int i = 0; i < p.count; i++) {
					int iLimit = p.alignment[i] == 0 ? iW : p.height;
					for (int iDir = -1; iDir <= 1; iDir += 2) {
						for (int iDist = 1; ; iDist++) {
							int iEdge = iDir < 0 ? aiVar[i] - iDist : aiVar[i] + p.length[i] - 1 + iDist;
							if (iEdge < 0 || iEdge >= iLimit || abUsed[cell(p, aiFixed, i, iEdge)])
								break;

							int[] aiNext = (int[])aiVar.Clone();
							aiNext[i] += iDir * iDist;
							ulong uNext = pack(aiNext);
							if (!dicFrom.ContainsKey(uNext)) {
								dicFrom[uNext] = uCur;
								dicMove[uNext] = new int[] { i, iDir * iDist };
								qOpen.Enqueue(uNext);
							}
						}
					}
				}
			}
			return null;
		}

		static int cell(park p, int[] aiFixed, int i, int iVar) {
			return p.alignment[i] == 0 ? aiFixed[i] * p.width + iVar : iVar * p.width + aiFixed[i];
		}

		static ulong pack(int[] aiVar) {
			ulong u = 0;
			for (int i = 0; i < aiVar.Length; i++)
				u |= (ulong)aiVar[i] << (4 * i);
			return u;
		}

		static int[] unpack(ulong u, int iCount) {
			int[] aiVar = new int[iCount];
			for (int i = 0; i < iCount; i++)
				aiVar[i] = (int)((u >> (4 * i)) & 15);
			return aiVar;
		}

		static Queue<park> buildPath(park p, int[] aiFixed, ulong uStart, ulong uEnd, Dictionary<ulong, ulong> dicFrom, Dictionary<ulong, int[]> dicMove) {
			List<park> liPath = new List<park>();
			for (ulong u = uEnd; u != uStart; u = dicFrom[u]) {
				int[] aiVar = unpack(u, p.count);
				park s = new park(p.width, p.height, p.count);
				for (int i = 0; i < p.count; i++) {
					s.pos[i] = cell(p, aiFixed, i, aiVar[i]);
					s.alignment[i] = p.alignment[i];
					s.length[i] = p.length[i];
				}
				s.car = dicMove[u][0];
				s.move = dicMove[u][1];
				liPath.Insert(0, s);
			}
			return new Queue<park>(liPath);
		}
	}
}
