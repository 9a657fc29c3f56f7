/*
 * Holds one falling piece as the full set of its rotation states. GetShape picks one of GameSet's
 * seven tables at random, builds a Shape of ReferPanes for each row of that table, all anchored at
 * the same location, and picks a random starting row. Moving the piece resets that shared anchor
 * on every state, so a rotation chosen later appears in the same place. Change and GetChange step
 * cyclically through the states.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElosGame
{
    public class ChangeShape
    {

        /// <summary>
        /// Pixel edge of one cell; every move step and every table offset is scaled by it.
        /// </summary>
        private int mSize = 10;
        private Color mFillColor = Color.Green;
        private Color mBorderColor = Color.Black;
        private Point mLocation = new Point(0, 0);
        private Shape[] mShapes = null;//所有方块类型
        /// <summary>
        /// Index into mShapes of the state that mCurShape points to; Change and GetChange step from
        /// it.
        /// </summary>
        private int mShapeNum = 0;
        private Shape mCurShape=null;//显示的方块类型

        public ChangeShape(int pSize, Color pFillColor, Color pBorderColor)
        {
            mSize = pSize;
            mFillColor = pFillColor;
            mBorderColor = pBorderColor;
            GetShape();
        }

        public ChangeShape(Point pLocation, int pSize, Color pFillColor, Color pBorderColor)
        {
            mLocation = pLocation;
            mSize = pSize;
            mFillColor = pFillColor;
            mBorderColor = pBorderColor;
            
            GetShape();
        }

        private void GetShape()
        {
            // GetRandom returns Random.Next(min, max), whose upper bound is exclusive, so num is 1
            // to 7 and every case below is reachable.
            int num = CreateRandom.GetRandom(1, 8);
            GameSet.Diamond[,] temp = null;
            switch (num)
            {
                case 1:
                    temp = GameSet.One;
                    break;
                case 2:
                    temp = GameSet.Two;
                    break;
                case 3:
                    temp = GameSet.Three;
                    break;
                case 4:
                    temp = GameSet.Four;
                    break;
                case 5:
                    temp = GameSet.Five;
                    break;
                case 6:
                    temp = GameSet.Six;
                    break;
                case 7:
                    temp = GameSet.Seven;
                    break;
            }

            #region 给类CD对象成员赋值
            // Each row of a table is one rotation state and each column one cell, so a [4, 4]
            // table gives four Shapes of four ReferPanes each.
            mShapes = new Shape[temp.GetLength(0)];
            for (int i = 0; i < temp.GetLength(0); i++)
            {
                ReferPane[] panes = new ReferPane[temp.GetLength(1)];
                for (int j = 0; j < temp.GetLength(1); j++)
                {
                    panes[j] = new ReferPane(mLocation, temp[i, j].X, temp[i, j].Y, mSize, mFillColor, mBorderColor);

                }
                mShapes[i] = new Shape(panes, mLocation);
            }

            if (mShapes == null) throw new Exception("无法得到图形");
            #endregion


            // The upper bound is exclusive again: for a two-row table the start index is 0 or 1.
            mShapeNum = CreateRandom.GetRandom(0, mShapes.Length);
            mCurShape = mShapes[mShapeNum];

        }
        /// <summary>
        /// 得到当前坐标
        /// </summary>
        public Point Location 
        {
            get
            {
                return mLocation;
            }
            set
            {
                //位置改变时修改每个方块的位置
                for (int i = 0; i < mShapes.Length; i++)
                {
                    // Every state moves, not just the current one, so a state later picked by
                    // Change or GetChange is already at the new anchor.
                    mShapes[i].Location = value;
                }
                mLocation = value;
            }
        }

        public Shape CurShape
        {
            get 
            {
                return mCurShape;
            }
        }

        public void Paint(Graphics g)
        {
            mCurShape.Paint(g);
        }

        public void Change()
        {
            // Cycles through the states: with four states, index 3 wraps to 0; with a single-state
            // table the index stays 0.
            mShapeNum = (mShapeNum + 1) % mShapes.Length;
            mCurShape = mShapes[mShapeNum];
        }

        public Shape GetChange()
        {
            // Peeks at the next state without changing mShapeNum, so Game can test it against
            // walls and the grid before calling Change.
            return mShapes[(mShapeNum + 1) % mShapes.Length];
        }

        public bool MoveLeft()
        {
            // Shifts by exactly one cell through the Location setter, with no bounds check and a
            // result that is always true, so Game checks before calling.
            Location = new Point(Location.X - mSize, Location.Y);
            return true;
        }

        public bool MoveRight()
        {
            Location = new Point(Location.X + mSize, Location.Y);
            return true;
        }

        public bool MoveDown()
        {
            Location = new Point(Location.X, Location.Y + mSize);
            return true;
        }

        public bool MoveUp()
        {
            Location = new Point(Location.X, Location.Y - mSize);
            return true;
        }
    }
}
