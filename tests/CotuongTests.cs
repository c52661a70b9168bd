/*
 * Checks Co Tuong piece rules and board taps. The first two tests build a bare board with no
 * server, place a bishop-type or canon piece with Put, and compare the squares that
 * getAvailableMove and canMoveTo allow. The last test opens a real board against a bot, taps the
 * board collider through the UI camera to select and move, and checks that moves reach the server
 * and the bot's move reaches the client.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class CotuongTests
{
	// A board seen by red (own side at the bottom), no server.
	static CotuongBoardController Board()
	{
		EngineHost.Reset();
		return new GameObject("Cotuong").AddComponent<CotuongBoardController>();
	}

	/// <summary>
	/// Board coordinates go to square numbers through Position.toSquare, the same numbering the
	/// pieces and server use.
	/// </summary>
	static int Sq(int x, int y) { return Position.toSquare(x, y); }

	static Piece Put(CotuongBoardController board, int color, bool canon, int x, int y)
	{
		return canon ? new Canon(board, board.gameObject, color, TypePiece.CANON, Sq(x, y)) : new Bishop(board, board.gameObject, color, TypePiece.BISHOP, Sq(x, y));
	}

	static int[] Moves(CotuongBoardController board, Piece p)
	{
		// getAvailableMove pads its array with -1, so the padding is dropped and the rest sorted
		// to compare as a set.
		return p.getAvailableMove(board).Where(sq => sq != -1).OrderBy(sq => sq).ToArray();
	}

	[Fact]
	public void BishopStepsDiagonallyInItsPalaceAndCanonSlidesOnEmptyLines()
	{
		CotuongBoardController board = Board();
		Piece centre = Put(board, CtConst.COLOR_RED, false, 4, 8);
		Assert.Equal(new[] { Sq(3, 7), Sq(5, 7), Sq(3, 9), Sq(5, 9) }, Moves(board, centre));
		Piece corner = Put(board, CtConst.COLOR_RED, false, 3, 9);
		// From the palace corner only the centre is reachable, and the unsorted array shows the
		// padding: one move followed by three -1 entries.
		Assert.Equal(new[] { Sq(4, 8), -1, -1, -1 }, corner.getAvailableMove(board));
		Piece top = Put(board, CtConst.COLOR_BLACK, false, 4, 1);
		// A black piece is on the top side when red is the own side.
		Assert.Equal(CtConst.FIELD_TOP, top.mSide);
		Assert.Equal(new[] { Sq(3, 0), Sq(5, 0), Sq(3, 2), Sq(5, 2) }, Moves(board, top));
		Assert.False(top.canMoveTo(board, Sq(5, 3)));

		Piece canon = Put(board, CtConst.COLOR_RED, true, 1, 7);
		// On this board nothing shares column 1 or row 7 with the canon: 9 other squares in the
		// column plus 8 in the row make 17.
		Assert.Equal(17, Moves(board, canon).Length);
		Assert.Equal(Sq(1, 7), canon.mSquarePos);
		Assert.True(canon.canMoveTo(board, Sq(1, 0)));
		Assert.False(canon.canMoveTo(board, Sq(2, 6)));
		Assert.Equal("phao_do", canon.mObject.GetComponent<UISprite>().spriteName);
		Assert.Equal("si_den", top.mObject.GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void CanonCapturesOnlyOverExactlyOneScreen()
	{
		CotuongBoardController board = Board();
		Piece canon = Put(board, CtConst.COLOR_RED, true, 1, 7);
		Put(board, CtConst.COLOR_BLACK, true, 1, 2);
		// With nothing between them, the canon cannot take the black piece.
		Assert.False(canon.canMoveTo(board, Sq(1, 2)));
		Put(board, CtConst.COLOR_BLACK, false, 1, 4);
		// The black piece at (1,4) is the one screen, so (1,2) can now be taken, while the screen
		// itself and the empty square past it cannot.
		Assert.True(canon.canMoveTo(board, Sq(1, 2)));
		Assert.False(canon.canMoveTo(board, Sq(1, 4)));
		Assert.False(canon.canMoveTo(board, Sq(1, 3)));
		Put(board, CtConst.COLOR_RED, false, 1, 5);
		// A second piece at (1,5) makes two screens, so the capture is lost again.
		Assert.False(canon.canMoveTo(board, Sq(1, 2)));
		Put(board, CtConst.COLOR_RED, false, 4, 7);
		Put(board, CtConst.COLOR_BLACK, false, 6, 7);
		Assert.True(canon.canMoveTo(board, Sq(6, 7)));
		Assert.False(canon.canMoveTo(board, Sq(4, 7)));
		// Along column 1 the canon slides to (1,6) and takes (1,4) over the red screen; along row
		// 7 it slides to (3,7) and takes (6,7) over (4,7).
		Assert.Equal(new[] { Sq(1, 4), Sq(1, 6), Sq(0, 7), Sq(2, 7), Sq(3, 7), Sq(6, 7), Sq(1, 8), Sq(1, 9) }, Moves(board, canon));
	}

	// A tap at a point of the board (its local space, as Piece places sprites) through the UI camera.
	static void Tap(CotuongBoardController board, Vector3 local)
	{
		// Turns a board-local point into the mouse position that UICamera.Click reads.
		EngineHost.MousePosition = board.BoardCollider.transform.position + local + new Vector3(640, 360, 0);
		UICamera.Click(board.BoardCollider.gameObject);
	}

	[Fact]
	public void TapsSelectAnOwnPieceAndMoveItAndTheOthersMovesArrive()
	{
		BoardTests.Open(GameCode.CO_TUONG, null);
		using BoardTests.Bot bot = new BoardTests.Bot("binh", GameCode.CO_TUONG);
		CotuongBoardController board = (CotuongBoardController)GameController.Instance.CurrentBoard;
		Assert.True(World.RunUntil(() => board.ListPlayers[1].lblName.text == "binh"));
		UICamera.Click(GeneralBoardController.GetInstance().btnReady);
		bot.Send(BoardTests.Ready, 1, true);
		Assert.True(World.RunUntil(() => board.Status == BoardStatus.PLAYING));
		// The own account sat first and is expected to play red.
		Assert.Equal(CtConst.COLOR_RED, board.MyColor);
		Piece canon = board.getPieceAt(Sq(1, 7));
		Tap(board, Piece.squareToLocal(Sq(1, 7)));
		Assert.True(board.SelectMark.activeSelf);
		Assert.Equal(Piece.squareToLocal(Sq(1, 7)), board.SelectMark.transform.localPosition);
		// The tap is off the square's centre and still lands on (1,3), so a tap near a point is
		// expected to count for that point.
		Tap(board, Piece.squareToLocal(Sq(1, 3)) + new Vector3(20, -20, 0));
		Assert.Same(canon, board.getPieceAt(Sq(1, 3)));
		Assert.Null(board.getPieceAt(Sq(1, 7)));
		Assert.Equal(Piece.squareToLocal(Sq(1, 3)), canon.mObject.transform.localPosition);
		Assert.False(board.SelectMark.activeSelf);
		Assert.Equal(CtConst.COLOR_BLACK, board.Turn);
		// It is now black's turn, so tapping the own piece is not expected to select it.
		Tap(board, Piece.squareToLocal(Sq(1, 3)));
		Assert.False(board.SelectMark.activeSelf);

		// Waits until the server has recorded the move before the bot answers, so the server sees
		// the moves in order.
		Assert.True(World.RunUntil(() => World.Server.Boards.Single(b => b.Seated.Any()).Pieces.ContainsKey(Sq(1, 3))));
		bot.Send(BoardTests.Move, 1, Sq(7, 2), 2, Sq(4, 2));
		Assert.True(World.RunUntil(() => board.getPieceAt(Sq(4, 2)) != null));
		Assert.Equal("phao_den", board.getPieceAt(Sq(4, 2)).mObject.GetComponent<UISprite>().spriteName);
		Tap(board, Piece.squareToLocal(Sq(1, 3)));
		// A raw local point, expected to resolve to square (8,3).
		Tap(board, new Vector3(700, -(87 + 3 * 65), 0));
		Assert.Same(canon, board.getPieceAt(Sq(8, 3)));
		Assert.True(World.RunUntil(() => World.Server.Boards.Single(b => b.Seated.Any()).Pieces.ContainsKey(Sq(8, 3))));
		World.Stop();
	}
}
