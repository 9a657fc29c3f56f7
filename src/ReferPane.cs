/*
 * Represents one cell of a piece whose pixel position is an anchor plus a fixed cell offset scaled
 * by the cell size. Setting ReferLocation recomputes the inherited Location, which is how Shape
 * moves all its cells together.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElosGame
{
    /// <summary>
    /// 相对位置的方块类
    /// </summary>
    public class ReferPane : Pane
    {
        private Point mReferLocation = new Point(0, 0);
        private int mX = 0;
        private int mY = 0;

        /// <summary>
        /// Sets only the offsets; the inherited Location and size keep Pane's defaults until
        /// ReferLocation is set.
        /// </summary>
        public ReferPane(int pX, int pY)
        {
            mX = pX;
            mY = pY;
        }

        /// <summary>
        /// The base location is computed from the offsets here, and the origin is kept as
        /// ReferLocation.
        /// </summary>
        public ReferPane(Point pReferLocation, int pX, int pY, int pSize, Color pFillColor, Color pBorderColor)
            : base(new Point(pReferLocation.X + pSize * pX, pReferLocation.Y + pSize * pY), pSize, pFillColor, pBorderColor)
        {
            mReferLocation = pReferLocation;
            mX = pX;
            mY = pY;
        }

        public Point ReferLocation
        {
            get
            {
                return mReferLocation;
            }
            set
            {
                mReferLocation = value;
                // Example: anchor (60, 0), size 20 and offset (1, 2) give Location (80, 40).
                Location = new Point(value.X + Size * mX, value.Y + Size * mY);
            }
        }

        /// <summary>
        /// 列数
        /// </summary>
        public int X
        {
            get
            {
                return mX;
            }
        }
        /// <summary>
        /// 行数
        /// </summary>
        public int Y
        {
            get
            {
                return mY;
            }
        }

        public override void Paint(Graphics g)
        {
            base.Paint(g);
        }
    }
}
