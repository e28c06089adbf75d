using System;
using System.Collections.Generic;

namespace Discovery
{
    /// <summary>
    /// Base class for enumerations that carry a display name.
    /// </summary>
    /// <typeparam name="T">The deriving enumeration type.</typeparam>
    public class EnumString<T> where T : EnumString<T>
    {
        /// <summary>
        /// These maps are static per closed type T, so each deriving class keeps its own lookup.
        /// </summary>
        protected static readonly Dictionary<string, T> _strInstance = new Dictionary<string, T>();
        protected static readonly Dictionary<int, T> _intInstance = new Dictionary<int, T>();

        protected readonly string _name;
        protected readonly int _value;

        protected EnumString(int value, string name)
        {
            _name = name;
            _value = value;
            // A later instance with the same name or value replaces the earlier one in the lookup.
            _strInstance[name] = (T)this;
            _intInstance[value] = (T)this;
        }

        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns>Name of this instance.</returns>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Converts an instance string into this classes instance of that class.
        /// </summary>
        /// <param name="name">Instance string name.</param>
        /// <returns>T class of this instance.</returns>
        public static T FromString(string name)
        {
            T instance;
            // The match is case sensitive, and a null name throws ArgumentNullException.
            if (_strInstance.TryGetValue(name, out instance))
            {
                return instance;
            }

            // An unknown name throws instead of returning null.
            throw new InvalidCastException();
        }

        /// <summary>
        /// Converts an instance int into this classes instance of that class.
        /// </summary>
        /// <param name="value">Instance value.</param>
        /// <returns>T class of this instance.</returns>
        public static T FromValue(int value)
        {
            T instance;
            if (_intInstance.TryGetValue(value, out instance))
            {
                return instance;
            }

            // An unknown value throws InvalidCastException.
            throw new InvalidCastException();
        }
    }
}
