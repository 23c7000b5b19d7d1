using System;

using Microsoft.Xna.Framework;

namespace ChesterClean
{
    /// <summary>
    /// Rectangle collision helper.
    /// </summary>
    public static class Phys
    {
        /// <summary>
        /// Which side of the mover touches the obstacle: 0 none, 1 left, 2 right, 3 top, 4 bottom
        /// (standing on the obstacle), 5 / 6 inner left / right when the whole obstacle sits inside
        /// the mover, in its left or right half. Otherwise the side pushed in least wins, floor and
        /// ceiling before walls on a tie.
        /// </summary>
        public static int Collide(Rectangle rMover, Rectangle rObstacle)
        {
            if (!rMover.Intersects(rObstacle))
                return 0;

            if (rMover.Contains(rObstacle))
                return rObstacle.Center.X < rMover.Center.X ? 5 : 6;

            int iLeft = rObstacle.Right - rMover.Left;
            int iRight = rMover.Right - rObstacle.Left;
            int iTop = rObstacle.Bottom - rMover.Top;
            int iBottom = rMover.Bottom - rObstacle.Top;
            int iLeast = Math.Min(Math.Min(iLeft, iRight), Math.Min(iTop, iBottom));

            if (iBottom == iLeast)
                return 4;
            else if (iTop == iLeast)
                return 3;
            else if (iLeft == iLeast)
                return 1;
            return 2;
        }
    }
}
