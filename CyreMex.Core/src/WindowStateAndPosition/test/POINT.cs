/*
 * Holds a mutable pair of integer coordinates whose equality compares both fields, so two points
 * with the same X and Y are equal whether tested with Equals or with ==.
 */
using System;

namespace CyreMex.Core.WindowStateAndPosition.test
{
    [Serializable]
    public struct POINT
    {
        private int _x;
        private int _y;
        public POINT(int x, int y)
        {
            _x = x;
            _y = y;
        }
        public int X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }
        public int Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is POINT)
            {
                POINT aPoint = (POINT)obj;
                return aPoint._x == _x && aPoint._y == _y;
            }

            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            // The two field hashes are combined with XOR, so swapped coordinates such as (3, 5)
            // and (5, 3) give the same hash, while equal points always hash alike.
            return _x.GetHashCode() ^ _y.GetHashCode();
        }
        public static bool operator ==(POINT a, POINT b)
        {
            return a._x == b._x && a._y == b._y;
        }
        public static bool operator !=(POINT a, POINT b)
        {
            return !(a == b);
        }
    }
}
