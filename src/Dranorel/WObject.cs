/*
 * Holds one string, int, float or bool value, passed through Convertor.ToObject, together with a
 * Type tag naming the overload that stored it; each typed constructor just forwards to the
 * matching SetValue.
 */
using UnityEngine;
using System;
using Dranorel.Utility;

namespace Dranorel
{
    public class WObject
    {

        object _value;
        /// <summary>
        /// Every SetValue writes this together with _value, so it always names the overload last
        /// called; the parameterless constructor leaves it at its default.
        /// </summary>
        Type _type;

        public WObject()
        {
        }

        public WObject(float i)
        {
            this.SetValue(i);
        }

        public WObject(string i)
        {
            this.SetValue(i);
        }

        public WObject(bool i)
        {
            this.SetValue(i);
        }

        public WObject(int i)
        {
            this.SetValue(i);
        }

        public object GetValue()
        {
            return _value;
        }

        public void SetValue(string value)
        {
            _value = Convertor.ToObject(value);
            _type = Type.String;
        }

        public void SetValue(int value)
        {
            _value = Convertor.ToObject(value);
            _type = Type.Integer;
        }

        public void SetValue(float value)
        {
            _value = Convertor.ToObject(value);
            _type = Type.Float;
        }

        public void SetValue(bool value)
        {
            _value = Convertor.ToObject(value);
            _type = Type.Boolean;
        }

        ~WObject()
        {
        }

        /// <summary>
        /// Needs a value set first, since _value stays null after the parameterless constructor.
        /// </summary>
        public string ToString()
        {
            return _value.ToString();
        }

        /// <summary>
        /// Hides object.GetType and returns the stored tag rather than the runtime type.
        /// </summary>
        public Type GetType()
        {
            return _type;
        }
    }
}
