/*
 * Tests Game through TestGame, a subclass with 10-pixel cells that exposes the protected current
 * shape, next shape and pane grid. Helpers plant settled panes straight into the grid and drop the
 * current shape until it lands. The tests then check spawning, movement limits, turning, landing,
 * row clearing and scoring, game over, the reset done by Stop, painting and the size check. A pane
 * at (x, y) sits in grid cell [y / 10, x / 10].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ElosGame.Tests
{
    /// <summary>
    /// 读出受保护的当前图形、下一个图形和方块盒子，10 × 20 个 10 像素的方格
    /// </summary>
    class TestGame : Game
    {
        public TestGame() : base(100, 200, 10) { }
        public ChangeShape Cur { get { return CurShape; } }
        public ChangeShape Next { get { return NextShape; } }
        public Pane[,] Box { get { return PaneBox; } }

        /// <summary>
        /// 在 [行, 列] 放一个已落下的方块
        /// </summary>
        public Pane Settle(int pRow, int pCol)
        {
            // Writes straight into the grid without touching the current shape, using the game's
            // own colours and a location that matches the cell; for example, [19, 0] gives (0,
            // 190).
            return PaneBox[pRow, pCol] = new Pane(new Point(pCol * 10, pRow * 10), 10, FillColor, BorderColor);
        }

        /// <summary>
        /// 下落直到当前图形落下，换成下一个图形
        /// </summary>
        public void Land()
        {
            ChangeShape shape = CurShape;
            // With 20 rows, 25 steps are enough to reach the floor. The loop ends as soon as
            // CurShape is a different object, which is how a landing is detected. A game over
            // throws out of MoveDown here.
            for (int i = 0; i < 25 && CurShape == shape; i++) MoveDown();
            Assert.NotSame(shape, CurShape);
        }

        /// <summary>
        /// 第 19 行除了当前图形最下一行的列都放满，再让图形落到底，填满第 19 行
        /// </summary>
        public void FillRow19()
        {
            // The columns under the shape's lowest panes stay empty in row 19; for example, lowest
            // panes at x 40 and 50 leave columns 4 and 5 open. Dropping straight down fills
            // exactly those gaps.
            int bottom = CurShape.CurShape.Panes.Max(p => p.Location.Y);
            var cols = CurShape.CurShape.Panes.Where(p => p.Location.Y == bottom).Select(p => p.Location.X / 10).ToList();
            for (int col = 0; col < 10; col++)
                if (!cols.Contains(col)) Settle(19, col);
            Land();
        }
    }

    public class GameTests
    {
        static List<Point> Locations(Shape pShape)
        {
            return pShape.Panes.Select(p => p.Location).ToList();
        }

        static TestGame Started()
        {
            TestGame game = new TestGame();
            game.Start();
            return game;
        }

        [Fact]
        public void StartCreatesCurrentAndNextInsideTheGrid()
        {
            TestGame game = new TestGame();
            int refresh = 0, refreshNext = 0;
            game.RefreshGame += delegate { refresh++; };
            game.RefreshNextShape += delegate { refreshNext++; };
            game.Start();

            Assert.True(game.Started);
            Assert.True(refresh > 0 && refreshNext > 0);
            foreach (ChangeShape shape in new[] { game.Cur, game.Next })
                Assert.All(Locations(shape.CurShape), p => Assert.True(p.X >= 30 && p.X <= 60 && p.Y >= 0 && p.Y <= 30));
        }

        [Fact]
        public void MoveLeftAndRightStopAtWallsAndSettledPanes()
        {
            TestGame game = Started();
            List<Point> start = Locations(game.Cur.CurShape);
            game.MoveLeft();
            Assert.Equal(start.Select(p => new Point(p.X - 10, p.Y)), Locations(game.Cur.CurShape));
            game.MoveRight();
            Assert.Equal(start, Locations(game.Cur.CurShape));

            // Ten moves exceed the free columns, so the extra ones must be ignored at the wall: x
            // 0 is column 0 and x 90 is column 9.
            for (int i = 0; i < 10; i++) game.MoveLeft();
            Assert.Equal(0, Locations(game.Cur.CurShape).Min(p => p.X));
            for (int i = 0; i < 10; i++) game.MoveRight();
            Assert.Equal(90, Locations(game.Cur.CurShape).Max(p => p.X));

            // With the shape against the right wall, a pane is planted just left of its leftmost
            // pane, so a left move must leave the shape in place.
            Point right = Locations(game.Cur.CurShape).OrderBy(p => p.X).First();
            game.Settle(right.Y / 10, right.X / 10 - 1);
            List<Point> blocked = Locations(game.Cur.CurShape);
            game.MoveLeft();
            Assert.Equal(blocked, Locations(game.Cur.CurShape));
        }

        [Fact]
        public void ChangeShapeTurnsUnlessOutOfGridOrOnSettledPane()
        {
            // 找一个变化后最左边比现在更靠左的图形，这样靠左墙时变化会出界
            TestGame game = null;
            // Starts new games until the current shape's turn would reach further left than the
            // shape does now, so that turning at the left wall would leave the grid.
            for (int i = 0; i < 200; i++)
            {
                game = Started();
                if (Locations(game.Cur.GetChange()).Min(p => p.X) < Locations(game.Cur.CurShape).Min(p => p.X)) break;
            }
            Shape current = game.Cur.CurShape;
            Shape next = game.Cur.GetChange();
            Assert.NotSame(current, next);

            // This is a cell the turned shape needs but the current one does not, so a pane
            // planted there must block the turn.
            Point cell = Locations(next).First(p => !Locations(current).Contains(p));
            game.Settle(cell.Y / 10, cell.X / 10);
            game.ChangeShape();
            Assert.Same(current, game.Cur.CurShape);

            game.Box[cell.Y / 10, cell.X / 10] = null;
            for (int i = 0; i < 10; i++) game.MoveLeft();
            game.ChangeShape();
            Assert.Same(current, game.Cur.CurShape);

            // One step off the wall gives room, and the turn installs the very object that
            // GetChange returned.
            game.MoveRight();
            game.ChangeShape();
            Assert.Same(next, game.Cur.CurShape);
        }

        [Fact]
        public void MoveDownLandsOnFloorAndOnSettledPanes()
        {
            TestGame game = Started();
            int down = 0, sound = 0;
            game.PlaySoundDown += delegate { down++; };
            game.PlaySound += delegate { sound++; };
            List<Point> start = Locations(game.Cur.CurShape);
            game.MoveDown();
            Assert.Equal(start.Select(p => new Point(p.X, p.Y + 10)), Locations(game.Cur.CurShape));

            // The pane objects are kept so the test can check that the same objects end up in the
            // grid. A floor landing plays the landing sound once and no clear sound, then makes
            // the next shape current and creates a new next one.
            ReferPane[] landed = game.Cur.CurShape.Panes;
            ChangeShape next = game.Next;
            game.Land();
            Assert.Equal(19, landed.Max(p => p.Location.Y / 10));
            Assert.All(landed, p => Assert.Same(p, game.Box[p.Location.Y / 10, p.Location.X / 10]));
            Assert.Equal(1, down);
            Assert.Equal(0, sound);
            Assert.Same(next, game.Cur);
            Assert.NotNull(game.Next);
            Assert.NotSame(next, game.Next);

            // 在第 10 行放一个方块，图形在这一列最下面的方块停在第 9 行
            ReferPane lowest = game.Cur.CurShape.Panes.OrderByDescending(p => p.Location.Y).First();
            // A pane in row 10 under the shape's lowest pane stops that pane in row 9, above the
            // first shape's panes near the floor.
            game.Settle(10, lowest.Location.X / 10);
            game.Land();
            Assert.Same(lowest, game.Box[9, lowest.Location.X / 10]);
            Assert.Equal(2, down);
        }

        [Fact]
        public void FullRowsAreClearedAndScored()
        {
            TestGame game = Started();
            int score = 0, sound = 0;
            game.ScoreChange += delegate { score++; };
            game.PlaySound += delegate { sound++; };
            // Clearing row 19 is worth 10 points and shifts everything above down one row: the
            // panes at [0, 0] and [1, 0] move to [1, 0] and [2, 0], and row 0 empties.
            Pane top = game.Settle(0, 0);
            Pane second = game.Settle(1, 0);
            game.FillRow19();

            Assert.Equal(10, game.Score);
            Assert.True(score > 0 && sound > 0);
            Assert.Same(top, game.Box[1, 0]);
            Assert.Same(second, game.Box[2, 0]);
            for (int col = 0; col < 10; col++) Assert.Null(game.Box[0, col]);
            // Shifted panes must also get new locations that match their cells.
            for (int row = 0; row < 20; row++)
                for (int col = 0; col < 10; col++)
                    if (game.Box[row, col] != null)
                        Assert.Equal(new Point(col * 10, row * 10), game.Box[row, col].Location);

            // 两行同时消减得 20 分
            for (int col = 0; col < 10; col++)
            {
                if (game.Box[19, col] == null) game.Settle(19, col);
                if (game.Box[18, col] == null) game.Settle(18, col);
            }
            game.Land();
            Assert.Equal(30, game.Score);
        }

        [Fact]
        public void NewPieceWithNoRoomEndsTheGame()
        {
            TestGame game = Started();
            // Planting panes on every cell of the waiting shape makes its entry fail as soon as
            // the current shape lands.
            foreach (Point p in Locations(game.Next.CurShape)) game.Settle(p.Y / 10, p.X / 10);
            Game.GameOverError error = Assert.Throws<Game.GameOverError>(() => game.Land());
            Assert.Equal("对不起，您挂了！", error.Message);
        }

        [Fact]
        public void StopEmptiesTheGame()
        {
            TestGame game = Started();
            game.FillRow19();
            Assert.NotEqual(0, game.Score);
            game.Stop();

            Assert.False(game.Started);
            Assert.Equal(0, game.Score);
            Assert.Null(game.Cur);
            Assert.Null(game.Next);
            // Every cell must be empty, including the panes left by the earlier landing. The moves
            // below must not fail on the null shapes.
            Assert.All(game.Box.Cast<Pane>(), Assert.Null);
            // 停止后操作不做任何事
            game.MoveLeft();
            game.MoveRight();
            game.MoveDown();
            game.ChangeShape();
        }

        [Fact]
        public void PaintDrawsPanesAndNextShapeOnlyWhenStarted()
        {
            TestGame game = new TestGame();
            using (Bitmap board = new Bitmap(100, 200))
            using (Graphics g = Graphics.FromImage(board))
            {
                game.Start();
                Pane settled = game.Settle(19, 0);
                game.Paint(g);
                foreach (Point p in Locations(game.Cur.CurShape).Concat(new[] { settled.Location }))
                    Assert.Equal(game.FillColor.ToArgb(), board.GetPixel(p.X + 5, p.Y + 5).ToArgb());

                g.Clear(Color.White);
                // The next shape is drawn at its spawn position with no shift, unlike in the main
                // window.
                game.PaintNextShape(g);
                foreach (Point p in Locations(game.Next.CurShape))
                    Assert.Equal(game.FillColor.ToArgb(), board.GetPixel(p.X + 5, p.Y + 5).ToArgb());

                game.Stop();
                g.Clear(Color.White);
                game.Settle(0, 0);
                // Once the game is stopped, Paint draws nothing, so a pane planted at [0, 0]
                // leaves the cell white.
                game.Paint(g);
                Assert.Equal(Color.White.ToArgb(), board.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void SizeMustFitTheGrid()
        {
            // A height of 210 is not 20 cells of 10 pixels. Assert.Throws requires exactly
            // Exception, not a subclass. The overload taking colours checks a width of 110 the
            // same way.
            Exception error = Assert.Throws<Exception>(() => new Game(100, 210, 10));
            Assert.Equal("宽度必须为方格尺寸的10倍，高度必须为方格尺寸的20倍", error.Message);
            error = Assert.Throws<Exception>(() => new Game(110, 200, 10, Color.Red, Color.Blue));
            Assert.Equal("宽度必须为方格尺寸的10倍，长度必须为方格尺寸的20倍", error.Message);
        }
    }
}
