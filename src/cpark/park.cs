namespace cpark {

	/// <summary>
	/// A board of width x height cells and its pieces, read from "{WxH:pos-align-len,...}". pos is
	/// the piece's top-left cell, row-major from the top-left of the board; align 0 is horizontal
	/// and 1 vertical. Piece 0 is the ice cream, which leaves by the right edge of its row. In a
	/// solution, car is the piece moved to reach this state and move the cells it went, + being
	/// right or down.
	/// </summary>
	public class park {
		public int width;
		public int height;
		public int count;
		public int[] pos;
		public int[] alignment;
		public int[] length;
		public int car = -1;
		public int move = 0;

		public park(int iWidth, int iHeight, int iCount) {
			width = iWidth;
			height = iHeight;
			count = iCount;
			pos = new int[iCount];
			alignment = new int[iCount];
			length = new int[iCount];
		}

		/// <summary>
		/// The closing brace may be missing, as cs_manager leaves it off for a single piece.
		/// </summary>
		public park(string sBoard) {
			string[] asPart = sBoard.Trim().TrimStart('{').TrimEnd('}').Split(':');
			string[] asSize = asPart[0].Split('x');
			string[] asCar = asPart[1].Split(',');

			width = int.Parse(asSize[0]);
			height = int.Parse(asSize[1]);
			count = asCar.Length;
			pos = new int[count];
			alignment = new int[count];
			length = new int[count];

			for (int i = 0; i < count; i++) {
				string[] asValue = asCar[i].Split('-');
				pos[i] = int.Parse(asValue[0]);
				alignment[i] = int.Parse(asValue[1]);
				length[i] = int.Parse(asValue[2]);
			}
		}
	}
}
