/*
 * Parses raw JSON text into a JObject and hands it to the matching JObjectExtend reader, so every
 * typed read here is a parse followed by a lookup. When parsing fails, each Try method sets a
 * fallback value (empty string, zero or false) and returns false. Otherwise it returns whatever
 * the JObject reader returns. On any failure, the Get methods without a default throw a bare
 * Exception with no message, and so do GetJObject, GetJArray and ToJObject. TryParse is the only
 * route from text to a JObject, and it retries once with outer braces added before giving up.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tools
{
    /// <summary>
    /// These are the same readers as JObjectExtend, but they take raw JSON text. The text is parsed
    /// again on every call, so a parsed JObject should be reused when several keys are read.
    /// </summary>
    public static class JsonHandle
    {
        #region String

        /// <summary>
        /// 从Json字符串中获取字符串
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetString(string strJson, string strProperty, out string strValue)
        {
            JObject joJson;
            // Because TryParse retries with braces added, text such as "\"k\":\"v\"" still reaches
            // the reader here as {"k":"v"}.
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // When parsing succeeds, the JObject reader sets the result and the out value.
                return joJson.TryGetString(strProperty, out strValue);
            }

            // Unparsable text gives the same empty string that a missing key gives, so the out
            // value alone can't tell the two cases apart.
            strValue = string.Empty;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string strJson, string strProperty)
        {
            string strValue;
            if (JsonHandle.TryGetString(strJson, strProperty, out strValue))
            {
                return strValue;
            }
            // This is reached for unparsable text, an absent key, or a JSON null. A JSON null's
            // text is empty, so it fails. A stored empty JSON string "" succeeds and is returned.
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string strJson, string strProperty, string strDefault)
        {
            string strValue;
            if (JsonHandle.TryGetString(strJson, strProperty, out strValue))
            {
                return strValue;
            }
            // strDefault covers unparsable text, an absent key and a JSON null. It does not cover
            // a stored empty string, which comes back as "".
            return strDefault;
        }

        #endregion

        #region Int

        /// <summary>
        /// 从Json字符串中获取Int
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="inValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetInt(string strJson, string strProperty, out int inValue)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // A value too large for an int fails here. For example, {"n":3000000000} returns
                // false with 0, while TryGetLong on the same text reads it.
                return joJson.TryGetInt(strProperty, out inValue);
            }

            inValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetInt(string strJson, string strProperty)
        {
            int inValue;
            if (JsonHandle.TryGetInt(strJson, strProperty, out inValue))
            {
                return inValue;
            }
            // A stored 0 and a failure give the same out value, so only the bool result tells them
            // apart before this throw.
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetInt(string strJson, string strProperty, int inDefault)
        {
            int inValue;
            // For example, GetInt("{\"n\":\"x\"}", "n", 5) returns 5, because "x" can't convert to
            // an int.
            return JsonHandle.TryGetInt(strJson, strProperty, out inValue) ? inValue : inDefault;
        }

        #endregion

        #region Long

        /// <summary>
        /// 从Json字符串中获取Long
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="lonValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetLong(string strJson, string strProperty, out long lonValue)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // A long can hold values such as 3000000000 that the int reader rejects. Text that
                // isn't a whole number still fails and gives 0.
                return joJson.TryGetLong(strProperty, out lonValue);
            }

            lonValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetLong(string strJson, string strProperty)
        {
            long lonValue;
            if (JsonHandle.TryGetLong(strJson, strProperty, out lonValue))
            {
                return lonValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetLong(string strJson, string strProperty, long lonDefault)
        {
            long lonValue;
            // The default is returned only when the Try path fails. A stored 0 is returned as 0,
            // not replaced by lonDefault.
            return JsonHandle.TryGetLong(strJson, strProperty, out lonValue) ? lonValue : lonDefault;
        }

        #endregion

        #region Float

        /// <summary>
        /// 从Json字符串中获取Float
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="ftValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetFloat(string strJson, string strProperty, out float ftValue)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // The conversion is done by JObjectExtend's shared helper, so the same null and
                // unconvertible-value rules apply as for the other numeric types.
                return joJson.TryGetFloat(strProperty, out ftValue);
            }

            ftValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetFloat(string strJson, string strProperty)
        {
            float ftValue;
            if (JsonHandle.TryGetFloat(strJson, strProperty, out ftValue))
            {
                return ftValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetFloat(string strJson, string strProperty, float ftDefault)
        {
            float ftValue;
            return JsonHandle.TryGetFloat(strJson, strProperty, out ftValue) ? ftValue : ftDefault;
        }

        #endregion

        #region Double

        /// <summary>
        /// 从Json字符串中获取Double
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="dbValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetDouble(string strJson, string strProperty, out double dbValue)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                return joJson.TryGetDouble(strProperty, out dbValue);
            }
            // This fallback covers only a parse failure. A missing key or bad value is reset to 0
            // inside the JObject reader instead.
            dbValue = 0;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(string strJson, string strProperty)
        {
            double dbValue;
            if (JsonHandle.TryGetDouble(strJson, strProperty, out dbValue))
            {
                return dbValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDouble(string strJson, string strProperty, double dbDefault)
        {
            double dbValue;
            return JsonHandle.TryGetDouble(strJson, strProperty, out dbValue) ? dbValue : dbDefault;
        }

        #endregion

        #region Bool

        /// <summary>
        /// 从Json字符串中获取Boolean
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="strProperty"></param>
        /// <param name="blnValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetBool(string strJson, string strProperty, out bool blnValue)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // A false return always leaves blnValue false, so a stored false and a failure
                // differ only in the returned bool.
                return joJson.TryGetBool(strProperty, out blnValue);
            }
            blnValue = false;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(string strJson, string strProperty)
        {
            bool blnValue;
            if (JsonHandle.TryGetBool(strJson, strProperty, out blnValue))
            {
                return blnValue;
            }
            throw (new Exception());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBool(string strJson, string strProperty, bool blnDefault)
        {
            bool blnValue;
            // GetBool(text, key, true) returns true whenever the read fails, even for text that
            // holds a JSON false value under another key.
            return JsonHandle.TryGetBool(strJson, strProperty, out blnValue) ? blnValue : blnDefault;
        }

        #endregion

        #region JObject

        /// <summary>
        /// This throws if the text can't be parsed, or if the property is missing or is not an
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JObject GetJObject(string strJson, string strProperty)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                // A missing key, a JSON null or a value that isn't an object throws inside
                // JObjectExtend.GetJObject, not here.
                return joJson.GetJObject(strProperty);
            }
            // Only a parse failure reaches this throw.
            throw (new Exception());
        }

        #endregion

        #region JArray

        /// <summary>
        /// Parses the text and returns the array stored under strProperty. A parse failure throws
        /// here, while a missing key or a value that isn't an array throws inside
        /// JObjectExtend.GetJArray.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JArray GetJArray(string strJson, string strProperty)
        {
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                return joJson.GetJArray(strProperty);
            }
            throw (new Exception());
        }

        #endregion

        /// <summary>
        /// Duplicate keys keep the first value, and line info is dropped to make the tokens
        /// lighter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryParse(string strJson, out JObject joJson)
        {
            // The settings are built fresh on each call. The first parse and the retry both use
            // them.
            JsonLoadSettings jsSettings = new JsonLoadSettings();
            // For example, {"a":1,"a":2} yields a = 1.
            jsSettings.DuplicatePropertyNameHandling = DuplicatePropertyNameHandling.Ignore;
            jsSettings.LineInfoHandling = LineInfoHandling.Ignore;

            try
            {
                // A root that isn't an object also throws here. For example, "[1]" throws, is
                // wrapped as "{[1]}", and that fails too, so the result is false.
                joJson = JObject.Parse(strJson, jsSettings);
            }
            catch
            {
                // For a second attempt, text missing its outer braces is wrapped. For example,
                // "\"a\":1" becomes "{\"a\":1}".
                try
                {
                    //增加对优盘序列号获取时报错现象的支持
                    strJson = strJson.Trim();
                    // A null strJson fails at Trim, and the catch below reports false.
                    if (!strJson.StartsWith("{"))
                    {
                        // Text that already starts with "{" but is malformed is parsed again
                        // unchanged and fails a second time.
                        strJson = "{" + strJson + "}";
                    }

                    // A second failure here is caught below, and joJson is set to null.
                    joJson = JObject.Parse(strJson, jsSettings);
                }
                catch
                {
                    // The out value is null on every false return from the catch path, so callers
                    // mustn't use it without checking the result.
                    joJson = null;
                    return false;
                }
            }

            // The parser may return null, so a null result is treated as failure.
            if (joJson == null)
            {
                // Reaching this point needs both parse attempts to produce no object without
                // throwing.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the text through TryParse and throws a bare Exception when it fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static JObject ToJObject(this string strJson)
        {
            // For example, "abc".ToJObject() fails the first parse, is retried as "{abc}", fails
            // again and throws.
            JObject joJson;
            if (JsonHandle.TryParse(strJson, out joJson))
            {
                return joJson;
            }
            throw (new Exception());
        }

    }
}
