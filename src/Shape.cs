/*
 * Groups the ReferPanes of one rotation state. Setting Location passes the new anchor to every
 * cell, and Paint draws each cell in turn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElosGame
{
    /// <summary>
    /// 惯部类,由ReferPane组成
    /// </summary>
    public class Shape
    {
        private Point mLocation = new Point(0, 0);
        private ReferPane[] mPanes = null;

        public Shape(ReferPane[] pPanes, Point pLocation)
        {
            // Keeps the caller's array itself, not a copy, so Panes returns the same cell objects.
            mPanes = pPanes;
            mLocation = pLocation;
        }

        public Point Location 
        {
            get
            {
                return mLocation;
            }
            set
            {
                mLocation = value;
                for (int i = 0; i < mPanes.Length; i++)
                {
                    mPanes[i].ReferLocation = value;
                }
            }
        }


        public ReferPane[] Panes
        {
            get
            {
                return mPanes;
            }
        }

        public void Paint(Graphics g)
        {
            for (int i = 0; i < mPanes.Length; i++)
            {
                mPanes[i].Paint(g);
            }
        }
    }
}
