/*
 * Serializable value type holding the four integer edges of a rectangle. Equals, == and != compare
 * all four fields, and the hash combines them with XOR. The properties give plain read-write
 * access to the private fields.
 */
using System;

namespace CyreMex.Core.WindowStateAndPosition.test
{
    [Serializable]
    public struct RECT
    {
        private int _left;
        private int _top;
        private int _right;
        private int _bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this._left = left;
            this._top = top;
            this._right = right;
            this._bottom = bottom;
        }

        public override bool Equals(object obj)
        {
            if (obj is RECT)
            {
                RECT r = (RECT) obj;
                return ((((r._bottom == this._bottom) 
                    && (r._left == this._left)) 
                    && (r._right == this._right)) 
                    && (r._top == this._top));
            }
            // Objects that are not a RECT are handed to the base value-type comparison.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Each int hashes to itself, so RECT(1, 2, 3, 4) gives 4 ^ 1 ^ 3 ^ 2 = 4. Rectangles
            // whose edges are a reordering of the same numbers share a hash.
            return (((this._bottom.GetHashCode() 
                ^ this._left.GetHashCode()) 
                ^ this._right.GetHashCode()) 
                ^ this._top.GetHashCode());
        }

        public static bool operator ==(RECT a, RECT b)
        {
            return (((a._bottom == b._bottom) 
                && (a._left == b._left)) 
                && (a._right == b._right)) 
                && (a._top == b._top);
        }

        public static bool operator !=(RECT a, RECT b)
        {
            return !(a == b);
        }

        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }


        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }


        public int Right
        {
            get { return _right; }
            set { _right = value; }
        }


        public int Bottom
        {
            get { return this._bottom; }
            set { this._bottom = value; }
        }
    }
}
