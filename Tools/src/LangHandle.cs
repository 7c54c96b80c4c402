using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tools
{
    /// <summary>
    /// Loads one flat JSON language file into a key-to-text map when it is constructed.
    /// </summary>
    public class LangHandle
    {
        #region Private Member Variables

        private string m_strLangFile;

        private Dictionary<string, string> m_dySentence;

        #endregion


        #region Public Members

        /// <summary>
        /// 语言文件
        /// </summary>
        public string LangFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strLangFile; }
        }

        #endregion

        #region Construction and Destruction

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LangHandle(string strLangFile)
        {
            this.m_strLangFile = strLangFile;

            this.Load();
        }

        #endregion

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Load()
        {
            this.m_dySentence = new Dictionary<string, string>();

            // A file that fails to read or parse throws during construction.
            JObject joJson = File.ReadAllText(m_strLangFile).ToJObject();
            foreach (var item in joJson)
            {
                // A key repeated in the file keeps its first value, as ToJObject parses it. Values
                // that are not strings are stored as their JSON text.
                this.m_dySentence[item.Key] = item.Value.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetString(string strKey)
        {
            // A missing key falls back to the key itself, so untranslated text still shows
            // something.
            return this.m_dySentence.ContainsKey(strKey) ? this.m_dySentence[strKey] : strKey;
        }

        #endregion
    }
}
