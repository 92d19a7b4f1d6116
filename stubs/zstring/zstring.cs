// Stand-in for zstring (GameFramework.zstring), the pooled zero-GC string of the outside zstring library.
// Here a zstring holds an ordinary string: Format and Concat give the text string.Format and string.Concat
// give, and Block() scopes a using block as the game writes it (nothing is pooled, so nothing is freed).
using System;

namespace GameFramework
{
    public class zstring
    {
        private sealed class BlockScope : IDisposable
        {
            public void Dispose()
            {
            }
        }

        private static readonly BlockScope s_block = new BlockScope();

        public static readonly zstring Empty = new zstring(string.Empty);

        private readonly string _value;

        private zstring(string value)
        {
            _value = value;
        }

        /// <summary>Scope for the zstrings built inside a using block.</summary>
        public static IDisposable Block()
        {
            return s_block;
        }

        public static zstring Format(string input, params zstring[] args)
        {
            object[] values = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = args[i]?._value;
            }
            return new zstring(string.Format(input, values));
        }

        public static zstring Concat(params zstring[] args)
        {
            string[] values = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = args[i]?._value;
            }
            return new zstring(string.Concat(values));
        }

        public static bool IsNullOrEmpty(zstring str)
        {
            return str == null || string.IsNullOrEmpty(str._value);
        }

        public bool IsNullOrEmpty()
        {
            return string.IsNullOrEmpty(_value);
        }

        /// <summary>The text as an ordinary string that outlives the block.</summary>
        public string Intern()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value;
        }

        public override bool Equals(object obj)
        {
            return obj is zstring other ? _value == other._value : obj is string text && _value == text;
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }

        public static bool operator ==(zstring left, zstring right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }
            return left._value == right._value;
        }

        public static bool operator !=(zstring left, zstring right)
        {
            return !(left == right);
        }

        public static zstring operator +(zstring left, zstring right)
        {
            return Concat(left, right);
        }

        public static implicit operator string(zstring value)
        {
            return value?._value;
        }

        public static implicit operator zstring(string value)
        {
            return value == null ? null : new zstring(value);
        }

        public static implicit operator zstring(int value)
        {
            return new zstring(value.ToString());
        }

        public static implicit operator zstring(long value)
        {
            return new zstring(value.ToString());
        }
    }
}
