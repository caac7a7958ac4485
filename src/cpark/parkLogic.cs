namespace cpark {

	/// <summary>
	/// Random boards for the endless mode.
	/// </summary>
	public class parkLogic {

		static System.Random rnd = new System.Random();

		/// <summary>
		/// Piece 0 is the ice cream: horizontal, 2 long, on the third row and not yet at the right
		/// edge. iThreeRate is the percentage of the other pieces that are vertical and 3 long.
		/// Returns null when a piece finds no free place.
		/// </summary>
		public static park generatePark(int iWidth, int iHeight, int iPieces, int iThreeRate) {
			park p = new park(iWidth, iHeight, iPieces);
			bool[] abUsed = new bool[iWidth * iHeight];

			place(p, abUsed, 0, 2 * iWidth + rnd.Next(iWidth - 2), 0, 2);

			for (int i = 1; i < iPieces; i++) {
				int iAlign = 1;
				int iLength = 3;
				if (rnd.Next(100) >= iThreeRate) {
					iAlign = rnd.Next(2);
					iLength = iAlign == 0 ? 2 + rnd.Next(2) : 2;
				}

				bool bPlaced = false;
				for (int iTry = 0; iTry < 50 && !bPlaced; iTry++) {
					int iX = rnd.Next(iWidth - (iAlign == 0 ? iLength - 1 : 0));
					int iY = rnd.Next(iHeight - (iAlign == 1 ? iLength - 1 : 0));
					bPlaced = place(p, abUsed, i, iY * iWidth + iX, iAlign, iLength);
				}
				if (!bPlaced)
					return null;
			}
			return p;
		}

		static bool place(park p, bool[] abUsed, int i, int iPos, int iAlign, int iLength) {
			int iStep = iAlign == 0 ? 1 : p.width;
			for (int k = 0; k < iLength; k++)
				if (abUsed[iPos + k * iStep])
					return false;
			for (int k = 0; k < iLength; k++)
				abUsed[iPos + k * iStep] = true;

			p.pos[i] = iPos;
			p.alignment[i] = iAlign;
			p.length[i] = iLength;
			return true;
		}
	}
}
