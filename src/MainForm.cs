/*
 * Hosts a Game of 200×400 pixels with 20-pixel cells in a fixed-size window. The game's events
 * drive repaints of the board and next-shape boxes, the score and level labels, and system sounds.
 * A 500 ms timer and the Down key both go through the form's MoveDown, which is where the
 * game-over exception from Game is caught. The start button toggles the game and the timer
 * together.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace ElosGame
{
    /// <summary>
    /// 游戏主窗口：创建游戏，用定时器让方块下落，把按键交给游戏，并画出游戏。
    /// </summary>
    public class MainForm : Form
    {
        #region 控件定义
        /// <summary>
        /// 10 × 20 个 20 像素的方格
        /// </summary>
        private Game mGame = new Game(200, 400, 20);
        private PictureBox mBoard = new PictureBox();
        private PictureBox mNextBox = new PictureBox();
        private Label mScoreLabel = new Label();
        private Label mRankLabel = new Label();
        private Button mStartButton = new Button();
        /// <summary>
        /// 每 500 毫秒让方块下落一格
        /// </summary>
        private Timer mTimer = new Timer();
        #endregion

        #region 构造函数
        public MainForm()
        {
            Text = "俄罗斯方块";
            // A 320×420 client area leaves a 10-pixel margin around the 200×400 board at (10,10)
            // and room for the side column starting at x=225.
            ClientSize = new Size(320, 420);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;

            mBoard.SetBounds(10, 10, 200, 400);
            mBoard.BackColor = Color.White;
            mBoard.Paint += delegate(object sender, PaintEventArgs e) { mGame.Paint(e.Graphics); };

            //下一个图形创建在开始位置（第 3 到 6 列），所以画之前左移三格
            mNextBox.SetBounds(225, 10, 4 * mGame.Size, 4 * mGame.Size);
            mNextBox.BackColor = Color.White;
            mNextBox.Paint += delegate(object sender, PaintEventArgs e)
            {
                // With 20-pixel cells this shifts drawing 60 pixels left, so column 3 lands at x=0
                // and the 80-pixel box shows columns 3 to 6.
                e.Graphics.TranslateTransform(-3 * mGame.Size, 0);
                mGame.PaintNextShape(e.Graphics);
            };

            mScoreLabel.SetBounds(225, 100, 90, 20);
            mRankLabel.SetBounds(225, 125, 90, 20);
            mStartButton.SetBounds(225, 160, 80, 30);
            mStartButton.Click += delegate { StartOrStop(); };
            // Fill the labels and the button caption before the first start; after that,
            // ScoreChange keeps the labels current.
            ShowScore();
            ShowStarted();

            mTimer.Interval = 500;
            // Ticks call the form's MoveDown rather than mGame.MoveDown, so a game over on a tick
            // is caught there.
            mTimer.Tick += delegate { MoveDown(); };

            mGame.RefreshGame += delegate { mBoard.Invalidate(); };
            mGame.RefreshNextShape += delegate { mNextBox.Invalidate(); };
            mGame.ScoreChange += delegate { ShowScore(); };
            mGame.PlaySound += delegate { SystemSounds.Asterisk.Play(); };
            mGame.PlaySoundDown += delegate { SystemSounds.Beep.Play(); };

            Controls.AddRange(new Control[] { mBoard, mNextBox, mScoreLabel, mRankLabel, mStartButton });
        }
        #endregion

        #region 游戏控制
        /// <summary>
        /// 开始或停止游戏
        /// </summary>
        private void StartOrStop()
        {
            if (mGame.Started)
            {
                mTimer.Stop();
                mGame.Stop();
            }
            else
            {
                mGame.Start();
                mTimer.Start();
            }
            ShowStarted();
        }

        /// <summary>
        /// 方块下落一格，游戏挂了则提示并停止游戏
        /// </summary>
        private void MoveDown()
        {
            try
            {
                mGame.MoveDown();
            }
            catch (Game.GameOverError ex)
            {
                // The timer is stopped before the modal message box, whose message loop would
                // otherwise keep delivering ticks and call MoveDown again.
                mTimer.Stop();
                MessageBox.Show(this, ex.Message, Text);
                mGame.Stop();
                ShowStarted();
            }
        }

        /// <summary>
        /// 方向键交给游戏：左右移动，下键下落，上键变化。按钮有焦点时方向键也要交给游戏。
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // keyData carries modifiers, so keys such as Shift+Left fall through to the base
            // handler. Returning true marks an arrow key as handled, so it does not move focus off
            // the button.
            switch (keyData)
            {
                case Keys.Left:
                    mGame.MoveLeft();
                    return true;
                case Keys.Right:
                    mGame.MoveRight();
                    return true;
                case Keys.Down:
                    MoveDown();
                    return true;
                case Keys.Up:
                    mGame.ChangeShape();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region 显示
        private void ShowScore()
        {
            mScoreLabel.Text = "得分：" + mGame.Score;
            mRankLabel.Text = "级别：" + mGame.Rank;
        }

        private void ShowStarted()
        {
            // The caption is read from the game rather than tracked here, so this must run after
            // every start or stop.
            mStartButton.Text = mGame.Started ? "停止" : "开始";
        }
        #endregion
    }
}
