/*
 * Runs a game on a grid of 20 rows by 10 columns, keeping settled cells in mPaneBox indexed by
 * pixel position divided by cell size. Start creates the current and next pieces. MoveLeft,
 * MoveRight, MoveDown and ChangeShape each test the moved or rotated cells against the walls and
 * the grid before touching the piece, then raise RefreshGame so the host repaints. When MoveDown
 * cannot move, Deal stores the piece in the grid, clears full rows, scores them and promotes the
 * next piece, throwing GameOverError if it overlaps settled cells. Stop resets the grid, the
 * pieces and the score.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElosGame
{
    /// <summary>
    /// 俄罗斯方块中游戏的主控制类，控制整个游戏的方块，方块移动，方块变化等。
    /// </summary>
    public class Game
    {
		#region 属性定义
        /// <summary>
        /// Cell edge in pixels; grid indices are pixel coordinates divided by it.
        /// </summary>
        private int mSize = 10;
        /// <summary>
        /// 宽度
        /// </summary>
        private int mWidth = 100;
        /// <summary>
        /// 高度
        /// </summary>
        private int mHeight = 200;
        /// <summary>
        /// 填充颜色
        /// </summary>
        private Color mFillColor = Color.Green;
        /// <summary>
        /// 边框颜色
        /// </summary>
        private Color mBorderColor = Color.Black;
        /// <summary>
        /// 开始位置,默认图形创建在远点的右边三块的方块的位置
        /// </summary>
        private Point mStartLocation = new Point(30, 0);
        /// <summary>
        /// 得分
        /// </summary>
        private int mScore = 0;
        /// <summary>
        /// 级别
        /// </summary>
        private int mRank = 1;

        /// <summary>
        /// The falling piece and the preview piece; both are null until Create runs and again after
        /// Stop.
        /// </summary>
        private ChangeShape mCurShape = null;
        private ChangeShape mNextShape = null;
        /// <summary>
        /// Indexed [row, column] = [Y / mSize, X / mSize], and a null entry is an empty cell. Its
        /// fixed 20 by 10 size is why the constructors insist on the width and height ratios.
        /// </summary>
        private Pane[,] mPaneBox = new Pane[20, 10];



        #endregion
		
		
        #region 构造函数
        /// <summary>
        /// Keeps the field defaults: size 10, width 100 and height 200, which also fit the 20 by 10
        /// grid.
        /// </summary>
        public Game()
        { }

        public Game(int pWidth, int pHeight, int pSize)
        {
            // Example: size 20 requires width 200 and height 400, so the pixel bounds tested in
            // the move methods match the array's 10 columns and 20 rows.
            if (pWidth != pSize * 10 || pHeight != pSize * 20)
            {
                throw new Exception("宽度必须为方格尺寸的10倍，高度必须为方格尺寸的20倍");
            }

            mWidth = pWidth;
            mHeight = pHeight;
            mSize = pSize;
            // New pieces start three cells from the left edge, e.g. X = 60 for size 20.
            mStartLocation = new Point(mSize*3, 0);
            
        }

        public Game(int pWidth, int pHeight, int pSize, Color pFillColor, Color pBorderColor)
        {
            if (pWidth != pSize * 10 || pHeight != pSize * 20)
            {
                throw new Exception("宽度必须为方格尺寸的10倍，长度必须为方格尺寸的20倍");
            }

            mWidth = pWidth;
            mHeight = pHeight;
            mSize = pSize;
            mFillColor = pFillColor;
            mBorderColor = pBorderColor;
            mStartLocation = new Point(mSize * 3, 0);
        }
        #endregion
        #region Public 属性
        public int Size 
        {
            get
            {
                return mSize;
            }
        }

        public Color FillColor
        {
            get
            {
                return mFillColor;
            }
            set
            {
                mFillColor = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return mBorderColor;
            }
            set
            {
                mBorderColor = value;
            }
        }

        /// <summary>
        /// All five events below use this signature and are raised with EventArgs.Empty.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);

        public event EventHandler RefreshGame;

        public event EventHandler RefreshNextShape;

        public event EventHandler ScoreChange;

        public event EventHandler PlaySound;

        public event EventHandler PlaySoundDown;

        /// <summary>
        /// 记分
        /// </summary>
        public int Score 
        {
            get
            {
                return mScore;
            }
        }

        /// <summary>
        /// 级别
        /// </summary>
        public int Rank 
        {
            get
            {
                return mRank;
            }
        }
        #endregion
        #region 定义受保护属性
        /// <summary>
        /// 得到当前的图标
        /// </summary>
        protected ChangeShape CurShape
        {
            get
            {
                return mCurShape;
            }
        }
        /// <summary>
        /// 得到下一个图形
        /// </summary>
        protected ChangeShape NextShape
        {
            get
            {
                return mNextShape;
            }
        }

        protected Pane[,] PaneBox
        {
            get
            {
                return mPaneBox;
            }
        }
        #endregion
    
        #region 图形控制操作，包括变化和移动。
        /// <summary>
        /// 下落过程中加载所有方块到方块盒子中，如果下落过程中底部已存在方块，则直接加载方块到方块盒子中。
        /// </summary>
        /// <param name="shape">核心方块惯体</param>
        private void LoadPane(Shape shape)
        {
            foreach (ReferPane pane in shape.Panes)
            {
                // Stores the piece's own ReferPane objects, which keep their pixel Location;
                // ReducePane later moves them by setting Location directly.
                mPaneBox[pane.Location.Y / mSize, pane.Location.X / mSize] = pane;
            }
        }
        /// <summary>
        /// 向左移动图形
        /// </summary>
        public void MoveLeft()
        {
            //如果游戏没开始，则不做任何操作
            if(!mStarted)return;
            //方块移动时的边界，如果到达左侧，则不继续移动
            foreach (ReferPane pane in CurShape.CurShape.Panes)
            {
                // One blocked cell cancels the whole move. Example with size 20: a cell at X = 0
                // gives -20, past the left wall.
                if (pane.Location.X - mSize < 0) return;
                // Only reached when X - mSize is at least 0, so the column index is valid.
                if (PaneBox[pane.Location.Y / mSize, (pane.Location.X - mSize) / mSize] != null) return;
            }
            //调用ChangeShpae对象的向左移动方法
            CurShape.MoveLeft();
            //同时调用事件来重新绘制控件形状
            OnRefreshGame();
        }

        /// <summary>
        /// 向右移动图形
        /// </summary>
        public void MoveRight()
        {
            //如果游戏没开始，则不做任何操作
            if (!mStarted) return;
            //方块移动时的边界，如果到达右侧，则不继续移动
            foreach (ReferPane pane in CurShape.CurShape.Panes)
            {
                // With width 200 and size 20, a cell at X = 180 (column 9) gives 200 >= 200, so
                // the piece stops at the right wall.
                if (pane.Location.X + mSize >= mWidth) return;
                if (PaneBox[pane.Location.Y / mSize, (pane.Location.X + mSize) / mSize] != null) return;
            }
            CurShape.MoveRight();
            OnRefreshGame();
        }

        /// <summary>
        /// 下落图形
        /// </summary>
        public void MoveDown()
        {
            //如果游戏没开始，则不做任何操作
            if (!mStarted) return;
            //方块下落到底部时，加固方块到盒子中

            foreach (ReferPane pane in CurShape.CurShape.Panes)
            {
                // The bottom test runs first and || short-circuits, so the row below is only
                // indexed when it is at most 19. One blocked cell locks the whole piece instead of
                // moving it.
                if (pane.Location.Y + mSize >= mHeight || PaneBox[(pane.Location.Y + mSize) / mSize, pane.Location.X / mSize] != null)
                {
                    OnPlaySoundDown();
                    // Deal replaces the current piece, so the method returns at once instead of
                    // looping on over the old piece's cells.
                    Deal();
                    return;
                }
            }
            CurShape.MoveDown();
            OnRefreshGame();
        }


        /// <summary>
        /// 方块变化
        /// </summary>
        public void ChangeShape()
        {
            //如果游戏没开始，则不能使用这个方法.
            if (!mStarted) return;
            // CurShape is null before Create has built a piece and again after Stop.
            if (CurShape!=null)
            {
            //得到一个改变后的图形对象
            Shape shape = CurShape.GetChange();
            //获取改变后的对象的边界，如果方块超出边界或碰到已有方块都不改变方块的种类
            foreach (ReferPane pane in shape.Panes)
            {
                // The range tests come before the grid lookup and || stops at the first true one,
                // so an out-of-range rotated cell never indexes the array.
                if (pane.Location.X < 0 || pane.Location.X >= mWidth || pane.Location.Y < 0 || pane.Location.Y >= mHeight
                    || PaneBox[pane.Location.Y / mSize, pane.Location.X / mSize] != null) return;
            }

            //调用ChangeShape中的Change方法来改变方块种类
            CurShape.Change();
            OnRefreshGame();
            }


        }

        #endregion
        private void Deal()
        {
            //处理底部的方块
            LoadPane(CurShape.CurShape);
            // Row 19 is the bottom row; the scan works upward from there, one row at a time, and
            // stops at the first row that is entirely empty or after row 0.
            ReducePane(19);
            // Raised on every lock, even when no row is cleared; ReducePane raises it again when
            // it scores.
            OnScoreChange();
            // Must come after LoadPane and ReducePane, since Create's game-over test reads the
            // updated grid.
            Create();
        }
        /// <summary>
        /// 消减方块
        /// </summary>
        private void ReducePane(int pRow)
        {
            // Counts only the rows cleared by this call, at 10 points each; rows cleared inside
            // the recursive call are added to mScore by that call.
            int number = 0;
            //判断底层是否已经消减完毕
            while (pRow >= 0 && !(
                PaneBox[pRow, 0] == null &&
                PaneBox[pRow, 1] == null &&
                PaneBox[pRow, 2] == null &&
                PaneBox[pRow, 3] == null &&
                PaneBox[pRow, 4] == null &&
                PaneBox[pRow, 5] == null &&
                PaneBox[pRow, 6] == null &&
                PaneBox[pRow, 7] == null &&
                PaneBox[pRow, 8] == null &&
                PaneBox[pRow, 9] == null
                ))
            {
                //如果没消减完毕，则直接消减底层
                if (
                PaneBox[pRow, 0] != null &&
                PaneBox[pRow, 1] != null &&
                PaneBox[pRow, 2] != null &&
                PaneBox[pRow, 3] != null &&
                PaneBox[pRow, 4] != null &&
                PaneBox[pRow, 5] != null &&
                PaneBox[pRow, 6] != null &&
                PaneBox[pRow, 7] != null &&
                PaneBox[pRow, 8] != null &&
                PaneBox[pRow, 9] != null
                )
                {
                    //上方的方块整体下移一行
                    for (int row = pRow - 1; row >= 0; row--)
                    {
                        for (int col = 0; col < 10; col++)
                        {
                            // Pixel positions move down one cell along with the array entries, so
                            // each pane's Location stays equal to its new grid index times mSize.
                            if (PaneBox[row, col] != null)
                              PaneBox[row, col].Location = new Point(PaneBox[row, col].Location.X, PaneBox[row, col].Location.Y + mSize);
                        }

                        // Copying from top to bottom in descending row order overwrites the full
                        // row; row 0 is emptied once every row has moved down.
                        PaneBox[row + 1, 0] = PaneBox[row, 0];
                        PaneBox[row + 1, 1] = PaneBox[row, 1];
                        PaneBox[row + 1, 2] = PaneBox[row, 2];
                        PaneBox[row + 1, 3] = PaneBox[row, 3];
                        PaneBox[row + 1, 4] = PaneBox[row, 4];
                        PaneBox[row + 1, 5] = PaneBox[row, 5];
                        PaneBox[row + 1, 6] = PaneBox[row, 6];
                        PaneBox[row + 1, 7] = PaneBox[row, 7];
                        PaneBox[row + 1, 8] = PaneBox[row, 8];
                        PaneBox[row + 1, 9] = PaneBox[row, 9];
                    }
                    // Without this, rows 0 and 1 would hold the same pane objects.
                    for (int col = 0; col < 10; col++)
                    {
                        PaneBox[0, col] = null;
                    }
                    //记录消减了几块方块，用于记录得分
                    number += 10;
                    //重新开始消减,重新判断底层是否消减完毕
                    ReducePane(pRow);
                }
                // After a clear, the recursive call has already rescanned from this index, which
                // now holds the former row above; the loop then continues one row higher.
                --pRow;
            }

            if (number != 0)
            {
                // Example: two rows cleared within one call add 20 to mScore.
                mScore += number;
                OnScoreChange();
                OnPlaySound();
            }
        }


        /// <summary>
        /// 创建图形
        /// </summary>
        private void Create()
        {
            //如果当前的图形为空，则随机产生图形
            if (CurShape == null)
            {
                // On the first call after Start, both pieces are built fresh at the start
                // location.
                mCurShape = new ChangeShape(mStartLocation, mSize, mFillColor, mBorderColor);
                mNextShape = new ChangeShape(mStartLocation, mSize, mFillColor, mBorderColor);
            }
            else
            {
                // The next piece was built at mStartLocation and never moved, so its cells already
                // sit at the spawn position.
                mCurShape = NextShape;
                //判断是否游戏结束
                foreach (ReferPane pane in mCurShape.CurShape.Panes)
                {
                    // Any overlap with a settled cell ends the game. The exception leaves through
                    // Deal and MoveDown to their caller, before mNextShape is replaced.
                    if (mPaneBox[pane.Location.Y / mSize, pane.Location.X / mSize] != null)
                        throw new GameOverError("对不起，您挂了！");
                }
                mNextShape = new ChangeShape(mStartLocation, mSize, mFillColor, mBorderColor);
            }
            // Both refreshes fire for every new piece, so the board and the preview are repainted
            // together.
            OnRefreshGame();
            OnRefreshNextShape();
        }
        #region 重绘
        /// <summary>
        /// 画出图形
        /// </summary>
        /// <param name="g"></param>
        public void Paint(Graphics g)
        {

            // Settled cells are painted first and the falling piece last, so the piece draws over
            // the grid.
            if (!mStarted) return;
            //画出因省略底部的对象
            foreach (Pane pane in PaneBox)
            {
                if(pane!=null)
                pane.Paint(g);
            }
            //如果游戏开始，就调用当前的选择方块的对象来画出新的形状
            if (CurShape != null)
            {
                CurShape.Paint(g); 
            }
        }

        /// <summary>
        /// 画下一个方块图形
        /// </summary>
        /// <param name="g"></param>
        public void PaintNextShape(Graphics g)
        {
            if (!mStarted) return;
            if (NextShape != null)
            {
                NextShape.Paint(g); 
            }
        }

        #endregion
        #region 事件处理
        /// <summary>
        /// 如果当前的方块有变化，则调动事件来重到画出方块
        /// </summary>
        private void OnRefreshGame()
        {
            if (RefreshGame != null)
                RefreshGame(this, EventArgs.Empty);
        }
        /// <summary>
        /// 当下一个方块改变的时候，就会激活下一个方块的事件，用于重绘
        /// </summary>
        private void OnRefreshNextShape()
        {
            if (RefreshNextShape != null)
                RefreshNextShape(this, EventArgs.Empty);
        }

        /// <summary>
        /// 激活得分变化事件
        /// </summary>
        private void OnScoreChange()
        {
            // The score and sound events are suppressed while stopped. RefreshGame and
            // RefreshNextShape are not, so Stop still triggers a repaint.
            if (!mStarted) return;
            if (ScoreChange != null)
                ScoreChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// 激活方块消减的时候播放的声音
        /// </summary>
        private void OnPlaySound()
        {
            if (!mStarted) return;
            if (PlaySound != null)
                PlaySound(this, EventArgs.Empty);
        }

        /// <summary>
        /// 激活方块下落时的声音
        /// </summary>
        private void OnPlaySoundDown()
        {
            if (!mStarted) return;
            if (PlaySoundDown != null)
                PlaySoundDown(this, EventArgs.Empty);
        }
        #endregion
		
		
        #region 游戏开始，停止操作，游戏终止异常
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void Start()
        {
            if (!mStarted)
            {
                // Create runs while mStarted is still false. The guard also makes repeated Start
                // calls do nothing.
                Create();
                mStarted = true;
            }
        }

        /// <summary>
        /// 停止游戏
        /// </summary>
        public void Stop() 
        {
            // A fresh array replaces the grid, and the old panes are dropped with it.
            mPaneBox = new Pane[20, 10];
            mCurShape = null;
            mNextShape = null;
            OnRefreshGame();
            OnRefreshNextShape();
            // mScore is reset and ScoreChange raised before mStarted is cleared, because
            // OnScoreChange returns early once the game is stopped.
            mScore = 0;
            OnScoreChange();
            mStarted = false;
        }

        private bool mStarted = false;
        public bool Started
        {
            get
            {
                return mStarted;
            }
        }

        /// <summary>
        /// 定义游戏挂的异常
        /// </summary>
        public class GameOverError : Exception
        {
            private string mMessage;

            public GameOverError()
            { }

            public GameOverError(string message)
            {
                mMessage = message;
            }

            /// <summary>
            /// Returns the stored text instead of Exception's own message. After the parameterless
            /// constructor this is null.
            /// </summary>
            public override string Message
            {
                get
                {
                    return mMessage;
                }
            }
        }
        #endregion
    }
}
