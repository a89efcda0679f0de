// Random player names made from two small lists of name parts.
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public static class NameCreater
    {
        private static readonly string[] Heads = { "快乐", "勇敢", "迷糊", "飞天", "无敌", "闪电", "铁甲", "胖胖" };
        private static readonly string[] Tails = { "机器人", "地鼠", "小熊", "土豆", "螺丝", "齿轮", "兔子", "雪球" };

        // count distinct names, taken from index start of a freshly shuffled pool of all combinations.
        public static string[] GetName(int count, int start)
        {
            // 8 heads times 8 tails gives 64 names.
            var pool = new List<string>();
            foreach (var head in Heads)
            {
                foreach (var tail in Tails)
                {
                    pool.Add(head + tail);
                }
            }
            for (int i = pool.Count - 1; i > 0; i--)
            {
                // The integer Range excludes its upper bound, so i + 1 lets an element stay in
                // place. This is a Fisher–Yates shuffle.
                int j = Random.Range(0, i + 1);
                (pool[i], pool[j]) = (pool[j], pool[i]);
            }
            // start + count must not exceed 64, or GetRange throws.
            return pool.GetRange(start, count).ToArray();
        }
    }
}
