/*
 * Extension methods that read typed values out of Newtonsoft JObject and JArray instances. Each
 * type comes in up to three forms. TryGet returns false and a default when the value is missing or
 * unusable, Get throws a plain Exception in that case, and the overload with a default returns
 * that default instead. Apart from strings, every TryGet goes through the private generic
 * TryGetValue. That method returns a token that already has the requested type and otherwise
 * converts it with ToObject.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace Tools
{
    public static class JObjectExtend
    {
        #region String

        /// <summary>
        /// 从JObject对象中获取字符串
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetString(this JObject joJson, string strProperty, out string strValue)
        {
            // ExistProperty returns false for a null joJson, so a null object reads as a missing
            // property.
            if (joJson.ExistProperty(strProperty))
            {
                var jtValue = joJson[strProperty];

                //null会返回true，所以这里加多一步进行检查
                if (jtValue.Type == JTokenType.String)
                {
                    // A JSON string is returned even when it is empty, so "" counts as found.
                    strValue = jtValue.ToString();
                }
                else
                {
                    // Other tokens become their JSON text: 5 gives "5", true gives "True", and an
                    // object gives its indented JSON. A JSON null gives an empty string and so
                    // counts as not found, though strValue is still set.
                    strValue = jtValue.ToString();
                    if (string.IsNullOrEmpty(strValue))
                    {
                        return false;
                    }
                }

                return true;

            }
            else
            {
                strValue = string.Empty;

                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(this JObject joJson, string strProperty)
        {
            string strValue;
            if (joJson.TryGetString(strProperty, out strValue))
            {
                return strValue;
            }
            // A property that is missing or JSON null ends here with an Exception that has no
            // message.
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(this JObject joJson, string strProperty, string strDefault)
        {
            string strValue;
            if (joJson.TryGetString(strProperty, out strValue))
            {
                return strValue;
            }
            // strDefault is returned only when TryGetString fails; an existing empty string is
            // returned as it is.
            return strDefault;
        }

        #endregion

        #region Int

        /// <summary>
        /// 从JObject对象中获取Int
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="inValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetInt(this JObject joJson, string strProperty, out int inValue)
        {
            // The out parameter is an int, which JObject's own TryGetValue(string, out JToken)
            // cannot take, so this binds to the private generic TryGetValue below.
            if (joJson.TryGetValue(strProperty, out inValue))
            {
                return true;
            }
            inValue = 0;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetInt(this JObject joJson, string strProperty)
        {
            int inValue;
            if (joJson.TryGetInt(strProperty, out inValue))
            {
                return inValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetInt(this JObject joJson, string strProperty, int inDefault)
        {
            int inValue;
            // inDefault covers a missing property, a JSON null and a value that ToObject cannot
            // convert to int.
            return joJson.TryGetInt(strProperty, out inValue) ? inValue : inDefault;
        }

        #endregion

        #region Long

        /// <summary>
        /// 从JObject对象中获取Long
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="lonValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetLong(this JObject joJson, string strProperty, out long lonValue)
        {
            // Resolves to the generic helper with T = long, like TryGetInt.
            if (joJson.TryGetValue(strProperty, out lonValue))
            {
                return true;
            }
            lonValue = 0;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetLong(this JObject joJson, string strProperty)
        {
            long lonValue;
            if (joJson.TryGetLong(strProperty, out lonValue))
            {
                return lonValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetLong(this JObject joJson, string strProperty, long lonDefault)
        {
            long lonValue;
            return joJson.TryGetLong(strProperty, out lonValue) ? lonValue : lonDefault;
        }

        #endregion

        #region Float

        /// <summary>
        /// 从JObject对象中获取Float
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="ftValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetFloat(this JObject joJson, string strProperty, out float ftValue)
        {
            // T = float; the helper's ToObject conversion decides which JSON values are accepted.
            if (joJson.TryGetValue(strProperty, out ftValue))
            {
                return true;
            }
            ftValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetFloat(this JObject joJson, string strProperty)
        {
            float ftValue;
            if (joJson.TryGetFloat(strProperty, out ftValue))
            {
                return ftValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetFloat(this JObject joJson, string strProperty, float ftDefault)
        {
            float ftValue;
            return joJson.TryGetFloat(strProperty, out ftValue) ? ftValue : ftDefault;
        }

        #endregion

        #region Double

        /// <summary>
        /// 从JObject对象中获取Double
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="dbValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetDouble(this JObject joJson, string strProperty, out double dbValue)
        {
            // T = double, by the same route as TryGetFloat.
            if (joJson.TryGetValue(strProperty, out dbValue))
            {
                return true;
            }
            dbValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(this JObject joJson, string strProperty)
        {
            double dbValue;
            if (joJson.TryGetDouble(strProperty, out dbValue))
            {
                return dbValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(this JObject joJson, string strProperty, double dbDefault)
        {
            double dbValue;
            return joJson.TryGetDouble(strProperty, out dbValue) ? dbValue : dbDefault;
        }

        #endregion

        #region Bool

        /// <summary>
        /// 从JObject对象中获取Boolean
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="blnValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetBool(this JObject joJson, string strProperty, out bool blnValue)
        {
            // T = bool; a JSON null counts as missing, so blnValue is false and the method returns
            // false rather than throwing.
            if (joJson.TryGetValue(strProperty, out blnValue))
            {
                return true;
            }
            blnValue = false;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(this JObject joJson, string strProperty)
        {
            bool blnValue;
            if (joJson.TryGetBool(strProperty, out blnValue))
            {
                return blnValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(this JObject joJson, string strProperty, bool blnDefault)
        {
            bool blnValue;
            return joJson.TryGetBool(strProperty, out blnValue) ? blnValue : blnDefault;
        }

        #endregion

        #region JObject

        /// <summary>
        /// 从JObject对象中获取JObject
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="joValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetJObject(this JObject joJson, string strProperty, out JObject joValue)
        {
            // For T = JObject, a token that already is a JObject is returned as it is, so the
            // result is the same object held in joJson and changes to it show in the parent.
            if (joJson.TryGetValue(strProperty, out joValue))
            {
                return true;
            }
            joValue = null;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JObject GetJObject(this JObject joJson, string strProperty)
        {
            JObject joValue;
            if (joJson.TryGetJObject(strProperty, out joValue))
            {
                return joValue;
            }
            throw (new Exception());
        }

        #endregion

        #region JArray

        /// <summary>
        /// 从JObject对象中获取JArray
        /// </summary>
        /// <param name="joJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="jaValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetJArray(this JObject joJson, string strProperty, out JArray jaValue)
        {
            // As with TryGetJObject, an existing JArray comes back as the same instance. A
            // property holding any other token type goes through ToObject, and a failed conversion
            // gives false.
            if (joJson.TryGetValue(strProperty, out jaValue))
            {
                return true;
            }
            jaValue = null;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JArray GetJArray(this JObject joJson, string strProperty)
        {
            JArray jaValue;
            if (joJson.TryGetJArray(strProperty, out jaValue))
            {
                return jaValue;
            }
            throw (new Exception());
        }

        #endregion

        #region JArray Search

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistString(this JArray jaDomain, string strValue, StringComparison sc)
        {
            // Compares each element's ToString with strValue using sc. For a JSON string this is
            // its raw text without quotes, so "abc" matches "ABC" under
            // StringComparison.OrdinalIgnoreCase.
            return jaDomain.Where(m => m.ToString().Equals(strValue, sc)).Count() > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistVersion(this JArray jaVersions, Version vVersions)
        {
            // Each element is parsed with VersionHandle.Parse, which gives null for text that is
            // not a version, and compared with the Version == operator. Because of that null, a
            // null vVersions matches any unparseable element. Components must match exactly: "1.0"
            // does not equal 1.0.0, since its build part is undefined.
            return jaVersions.Where(m => VersionHandle.Parse(m.ToString()) == vVersions).Count() > 0;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistProperty(this JObject joJson, string strProperty)
        {
            // Property looks up the name with an ordinal, case-sensitive comparison, and a
            // property whose value is JSON null still counts as existing.
            return joJson != null ? joJson.Property(strProperty) != null : false;
        }

        /// <summary>
        /// Shared by all typed getters except TryGetString. It fails and leaves default(T) when
        /// joJson is null, the property is absent or its value is JSON null.
        /// </summary>
        private static bool TryGetValue<T>(this JObject joJson, string strProperty, out T tValue)
        {
            JToken jtValue;
            // This call has an out JToken, so it binds to JObject's own TryGetValue rather than
            // recursing into this method.
            if (joJson != null && joJson.TryGetValue(strProperty, out jtValue) && jtValue != null && jtValue.Type != JTokenType.Null)
            {
                object objValue = jtValue;
                // A token that already is a T, such as a JObject or JArray, is returned without
                // conversion.
                if (objValue is T)
                {
                    tValue = (T)objValue;
                    return true;
                }

                try
                {
                    // Anything else is converted by ToObject; a conversion that throws is
                    // swallowed and reported as false.
                    tValue = jtValue.ToObject<T>();
                    return true;
                }
                catch
                {
                }
            }

            tValue = default(T);
            return false;
        }
    }
}
