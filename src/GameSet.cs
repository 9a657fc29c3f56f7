/*
 * Holds the seven piece layouts as static tables, filled once in the static constructor. In each
 * table the first index is a rotation state and the second one of its four cells. Each Diamond is
 * a cell offset in columns (X) and rows (Y) from the piece's anchor, which ReferPane multiplies by
 * the cell size.
 */
namespace ElosGame
{
    /// <summary>
    /// 这个类提供7种惯状图形的坐标取值
    /// </summary>
    class GameSet
    {
        /// <summary>
        /// A plain value pair; the arrays hold copies of these structs.
        /// </summary>
        public struct Diamond
        {
            public int X;
            public int Y;
            public Diamond(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        public static Diamond[,] One;
        public static Diamond[,] Two;
        public static Diamond[,] Three;
        public static Diamond[,] Four;
        public static Diamond[,] Five;
        public static Diamond[,] Six;
        public static Diamond[,] Seven;
        /// <summary>
        /// 用一个一维数组表示一个惯状图形，用其他一维数组表示相应图形的变化，比如电脑图标对象存储在数组中，用一个成员表示初始化图标，用余下的成员表示鼠标move，鼠标引动。
        /// </summary>
        static GameSet()
        {
            // temp gets a new array before each table, so each static field keeps its own array.
            // One has two states: row 0 is four cells along Y = 0 at X = 0 to 3, and row 1 is four
            // cells along X = 1 at Y = 0 to 3.
            Diamond[,] temp = new Diamond[2, 4];
            temp[0, 0] = new Diamond(0, 0);
            temp[0, 1] = new Diamond(1, 0);
            temp[0, 2] = new Diamond(2, 0);
            temp[0, 3] = new Diamond(3, 0);

            temp[1, 0] = new Diamond(1, 0);
            temp[1, 1] = new Diamond(1, 1);
            temp[1, 2] = new Diamond(1, 2);
            temp[1, 3] = new Diamond(1, 3);
            One = temp;

            // Two has one state, the 2 by 2 block at columns 1 and 2, rows 0 and 1, so
            // ChangeShape.Change leaves it unchanged.
            temp = new Diamond[1, 4];
            temp[0, 0] = new Diamond(1, 0);
            temp[0, 1] = new Diamond(1, 1);
            temp[0, 2] = new Diamond(2, 0);
            temp[0, 3] = new Diamond(2, 1);
            Two = temp;

            // Three has four states of four cells each. For example, state 0 is row 1 at X = 0, 1
            // and 2, plus the cell (1, 0) above its middle.
            temp = new Diamond[4, 4];
            temp[0, 0] = new Diamond(0, 1);
            temp[0, 1] = new Diamond(1, 0);
            temp[0, 2] = new Diamond(1, 1);
            temp[0, 3] = new Diamond(2, 1);

            temp[1, 0] = new Diamond(1, 0);
            temp[1, 1] = new Diamond(1, 1);
            temp[1, 2] = new Diamond(1, 2);
            temp[1, 3] = new Diamond(2, 1);

            temp[2, 0] = new Diamond(0, 0);
            temp[2, 1] = new Diamond(1, 0);
            temp[2, 2] = new Diamond(1, 1);
            temp[2, 3] = new Diamond(2, 0);

            temp[3, 0] = new Diamond(0, 1);
            temp[3, 1] = new Diamond(1, 0);
            temp[3, 2] = new Diamond(1, 1);
            temp[3, 3] = new Diamond(1, 2);
            Three = temp;

            // Four, like Six, has two states, so rotating alternates between them.
            temp = new Diamond[2, 4];
            temp[0, 0] = new Diamond(0, 1);
            temp[0, 1] = new Diamond(1, 0);
            temp[0, 2] = new Diamond(1, 1);
            temp[0, 3] = new Diamond(2, 0);

            temp[1, 0] = new Diamond(1, 0);
            temp[1, 1] = new Diamond(1, 1);
            temp[1, 2] = new Diamond(2, 1);
            temp[1, 3] = new Diamond(2, 2);
            Four = temp;

            // Five, like Seven, has four states, and Change cycles through all four before
            // returning to state 0.
            temp = new Diamond[4, 4];
            temp[0, 0] = new Diamond(1, 0);
            temp[0, 1] = new Diamond(1, 1);
            temp[0, 2] = new Diamond(1, 2);
            temp[0, 3] = new Diamond(2, 2);

            temp[1, 0] = new Diamond(0, 0);
            temp[1, 1] = new Diamond(0, 1);
            temp[1, 2] = new Diamond(1, 0);
            temp[1, 3] = new Diamond(2, 0);

            temp[2, 0] = new Diamond(1, 0);
            temp[2, 1] = new Diamond(2, 0);
            temp[2, 2] = new Diamond(2, 1);
            temp[2, 3] = new Diamond(2, 2);

            temp[3, 0] = new Diamond(0, 1);
            temp[3, 1] = new Diamond(1, 1);
            temp[3, 2] = new Diamond(2, 0);
            temp[3, 3] = new Diamond(2, 1);
            Five = temp;

            temp = new Diamond[2, 4];
            temp[0, 0] = new Diamond(1, 1);
            temp[0, 1] = new Diamond(1, 2);
            temp[0, 2] = new Diamond(2, 0);
            temp[0, 3] = new Diamond(2, 1);

            temp[1, 0] = new Diamond(0, 0);
            temp[1, 1] = new Diamond(1, 0);
            temp[1, 2] = new Diamond(1, 1);
            temp[1, 3] = new Diamond(2, 1);
            Six = temp;

            temp = new Diamond[4, 4];
            temp[0, 0] = new Diamond(0, 0);
            temp[0, 1] = new Diamond(0, 1);
            temp[0, 2] = new Diamond(1, 1);
            temp[0, 3] = new Diamond(2, 1);

            temp[1, 0] = new Diamond(1, 0);
            temp[1, 1] = new Diamond(1, 1);
            temp[1, 2] = new Diamond(1, 2);
            temp[1, 3] = new Diamond(2, 0);

            temp[2, 0] = new Diamond(0, 0);
            temp[2, 1] = new Diamond(1, 0);
            temp[2, 2] = new Diamond(2, 0);
            temp[2, 3] = new Diamond(2, 1);

            temp[3, 0] = new Diamond(1, 2);
            temp[3, 1] = new Diamond(2, 0);
            temp[3, 2] = new Diamond(2, 1);
            temp[3, 3] = new Diamond(2, 2);
            Seven = temp;
        }
    }
}
