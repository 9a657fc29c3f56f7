/*
 * Represents one square cell drawn at Location with edge mSize. Rectangle derives the square from
 * those two values, and Paint fills it and then outlines it. Location has a public setter, which
 * Game and ReferPane use to move cells.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElosGame
{
    /// <summary>
    /// 方块
    /// </summary>
    public class Pane
    {
        /// <summary>
        /// Protected so subclasses can read it; it is 10 unless the four-argument constructor sets
        /// it.
        /// </summary>
        protected int mSize = 10;
        private Color mFillColor = Color.Green;
        private Color mBorderColor = Color.Black;
        private Point mLocation = new Point(0, 0);


        /// <summary>
        /// Leaves every field at its default: the origin, size 10, green fill and black border.
        /// </summary>
        public Pane()
        { }

        public Pane(Point pLocation)
        {
            mLocation = pLocation;
        }



        public Pane(Point pLocation,int pSize,Color pFillColor,Color pBorderColor)
        {
            mLocation = pLocation;
            mSize = pSize;
            mFillColor = pFillColor;
            mBorderColor = pBorderColor;
        }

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


        public Point Location 
        {
            get
            {
                return mLocation;
            }
            set
            {
                mLocation = value;
            }
        }

        public Rectangle Rectangle 
        {
            get
            {
                // Built on each read, so it follows any change to Location.
                return  new Rectangle(mLocation.X, mLocation.Y, mSize, mSize);
            }
        }



        public virtual void Paint(Graphics g)
        {
            // Each using block disposes its brush or pen when it ends, so every Paint call creates
            // and releases its own GDI+ objects.
            using (SolidBrush brush = new SolidBrush(mFillColor))
            {
                g.FillRectangle(brush, Rectangle);
            }
            using (Pen pen = new Pen(mBorderColor))
            {
                g.DrawRectangle(pen, Rectangle);
            }
        }
    }
}
