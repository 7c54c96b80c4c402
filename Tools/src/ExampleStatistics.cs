/*
 * Counts instances per class name in develop mode only; outside it, every method returns at once.
 * AddExample raises and RemoveExample lowers the count kept under a name in one shared dictionary,
 * and PrintExampleStatistics writes all counts to AppLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Tools
{
    public static class ExampleStatistics
    {
        #region Private Member Variables

        private static Dictionary<string, int> m_dyExample;

        #endregion

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PrintExampleStatistics()
        {
            if (FileHandle.DevelopMode.Equals(false))
            {
                return;
            }

            // Sorted by count, highest first, one line per class: a class counted 3 times appears
            // as "Name [ 3 ]" followed by Constant.NewLine.
            AppLog.Log("发布测试", "实例类统计", m_dyExample.OrderByDescending(m => m.Value).Aggregate(string.Empty, (current, m) => current + m.Key + " [ " + m.Value + " ]" + Constant.NewLine));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddExample(string strClassName)
        {
            if (FileHandle.DevelopMode.Equals(false))
            {
                return;
            }

            if (!ExampleStatistics.m_dyExample.ContainsKey(strClassName))
            {
                // A new name starts at 0, so the increment below gives it 1.
                ExampleStatistics.m_dyExample[strClassName] = 0;
            }

            ExampleStatistics.m_dyExample[strClassName]++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveExample(string strClassName)
        {
            if (FileHandle.DevelopMode.Equals(false))
            {
                return;
            }

            if (ExampleStatistics.m_dyExample.ContainsKey(strClassName))
            {
                // A name that was never added is ignored rather than created.
                ExampleStatistics.m_dyExample[strClassName]--;
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ExampleStatistics()
        {
            #region DictionaryInitializer

            m_dyExample = new Dictionary<string, int>();

            #endregion
        }
    }
}
