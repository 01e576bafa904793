/*
 * Holds a width and height pair as unsigned integers, with arithmetic operators and value equality
 * so sizes can be combined and compared like numbers. Both constructors write the same two fields,
 * and the Width and Height properties read and write them directly.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Helper class for determine image size
    /// </summary>
    public struct MediaSize
    {
        /// <summary>
        /// Zero size
        /// </summary>
        public static readonly MediaSize Zero = new MediaSize(0, 0);

        private uint _width;
        private uint _height;

        /// <summary>
        /// Ctor
        /// </summary>
        public MediaSize(uint width, uint height)
        {
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public MediaSize(int width, int height)
        {
            // The casts are unchecked by default, so a negative argument wraps instead of
            // throwing, e.g. -1 becomes 4294967295.
            _width = (uint)width;
            _height = (uint)height;
        }

        /// <summary>
        /// Return true when size is zero
        /// </summary>
        public bool IsZero => _width == 0 && _height == 0;

        /// <summary>
        /// Image size width
        /// </summary>
        public uint Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        /// <summary>
        /// Image size height
        /// </summary>
        public uint Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public static MediaSize operator +(MediaSize a, MediaSize b)
        {
            return new MediaSize(a.Width + b.Width, a.Height + b.Height);
        }

        /// <summary>
        /// Unsigned subtraction wraps when b is larger in a dimension, e.g. width 10 minus 20 gives
        /// 4294967286.
        /// </summary>
        public static MediaSize operator -(MediaSize a, MediaSize b)
        {
            return new MediaSize(a.Width - b.Width, a.Height - b.Height);
        }

        /// <summary>
        /// Scales both dimensions by the same factor, e.g. (3, 4) * 2 gives (6, 8).
        /// </summary>
        public static MediaSize operator *(MediaSize s, uint value)
        {
            return new MediaSize(s.Width * value, s.Height * value);
        }

        public static bool operator ==(MediaSize a, MediaSize b)
        {
            return a.Width == b.Width && a.Height == b.Height;
        }

        /// <summary>
        /// Exact negation of ==, so one differing dimension is enough for the sizes to be unequal.
        /// </summary>
        public static bool operator !=(MediaSize a, MediaSize b)
        {
            return a.Width != b.Width || a.Height != b.Height;
        }

        public bool Equals(MediaSize s)
        {
            return Width == s.Width && Height == s.Height;
        }

        public override bool Equals(object obj)
        {
            // Only a boxed MediaSize can be equal; any other type or null returns false.
            return obj != null && obj is MediaSize && Equals((MediaSize)obj);
        }

        public override int GetHashCode()
        {
            // The 397 multiplier makes swapped dimensions hash differently: (1, 2) gives 397 ^ 2 =
            // 399, while (2, 1) gives 794 ^ 1 = 795.
            return (Width.GetHashCode() * 397) ^ Height.GetHashCode();
        }
    }
}
